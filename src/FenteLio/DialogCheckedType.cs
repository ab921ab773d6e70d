/*
 * Dialog kinds. None is explicitly 0, so a default value names no dialog, and the other members
 * count up from 1 in declaration order.
 */
namespace FenteLio
{
    public enum DialogCheckedType
    {
        None = 0,
        ItemUseKokoyu,
        ItemUseCommunicationItem,
        ItemUsePlanterRecoverHear,
        ItemUsePlayRecover,
        MoveNaedokoToPlanter,
        MoveDepotToPlanter,
        MovePlanterToDepot,
        NaedokoSaleSingle,
        NaedokoSaleMulti,
        DepotSale,
        MyPageSale,
        MoveToPlanter,
    }
}

/*
 * Two anchor positions, Center (0) and Bottom (1), in FenteLio.
 */
namespace FenteLio
{
    public enum Anchored
    {
        Center,
        Bottom
    }
}

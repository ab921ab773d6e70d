/*
 * One confirm dialog serves two moves: planter to depot through ToDepot, and depot to planter
 * through ToPlanter. Each call sets the text, head icon and actionYes through SetImage. It also
 * stores in mCheckAction which mark to save, and runs the action at once without asking if that
 * mark is already saved. OnButtonYesClick runs the base handling and then mCheckAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
    public class PlantMoveToDepotDialog : BaseConfirmDialog
    {
        public Image img_head;

        UnityAction mCheckAction;

        protected override void Awake()
        {
            base.Awake();
            // Default text for the depot move, which ToDepot sets again on each call.
            txtTitle.text = "保管庫";
            txtMsg.text = "オハナを保管庫に移します。\n<color=#FF5E5E>メンタル評価、ハート値はリセットされます。</color>\nよろしいですか？";
        }
        public void ToDepot(int target_type, int target_id, UnityAction confirmAction)
        {
            txtTitle.text = "保管庫";
            txtMsg.text = "オハナを保管庫に移します。\n<color=#FF5E5E>メンタル評価、ハート値はリセットされます。</color>\nよろしいですか？";

            SetImage(target_type, target_id, confirmAction);

            // The closure reads mChecked when it runs at the Yes click, not when it is built, so
            // the box state at the moment of confirming counts.
            mCheckAction = () =>
            {
                if (mChecked)
                {
                    LocalDataCacheManager.GetInstance().AddDialogChecked(DialogCheckedType.MovePlanterToDepot);
                }
            };



            if (LocalDataCacheManager.GetInstance().IsDialogChecked(DialogCheckedType.MovePlanterToDepot))
            {
                // Runs the action SetImage just assigned, so SetImage must be called before this
                // check.
                actionYes();
                gameObject.SetActive(false);
            }
        }
        public void ToPlanter(int target_type, int target_id, UnityAction confirmAction)
        {
            txtTitle.text = "プランターにうつす";
            txtMsg.text = "オハナをプランターにうつします\nよろしいですか？";

            SetImage(target_type, target_id, confirmAction);

            // Replaces the depot closure, so only the direction of the latest call gets its mark
            // saved.
            mCheckAction = () =>
            {
                if (mChecked)
                {
                    LocalDataCacheManager.GetInstance().AddDialogChecked(DialogCheckedType.MoveDepotToPlanter);
                }

            }
            ;

            if (LocalDataCacheManager.GetInstance().IsDialogChecked(DialogCheckedType.MoveDepotToPlanter))
            {
                actionYes();
                gameObject.SetActive(false);
            }
        }

        void SetImage(int target_type,int target_id, UnityAction confirmAction)
        {
            // target_type is cast directly to HeadSpriteType, so the caller's numbers must match
            // that enum.
            img_head.sprite = MyPage.GetInstance().GetHeadIcon((HeadSpriteType)target_type, target_id);

            actionYes = confirmAction;

        }

        protected override void OnButtonYesClick()
        {
            base.OnButtonYesClick();

            if (mCheckAction != null)
            {
                mCheckAction();
            }
        }

    }
}

/*
 * Shows a confirm dialog with a title, text, head sprite and action for moving from the seed bed
 * to a planter. If MoveNaedokoToPlanter was marked earlier, the action runs at once and the dialog
 * hides itself. A Yes click records that mark when mChecked is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
    public class PlantMoveDialog : BaseConfirmDialog
    {
        public Image img_head;
        protected override void Awake()
        {
            base.Awake();


        }

        public void Show(string title, string content, Sprite head, UnityAction confirmAction)
        {

            txtTitle.text = title;
            txtMsg.text = content;
            img_head.sprite = head;
            actionYes = confirmAction;

            // Skips the question once the mark is saved. The action runs straight away and the
            // dialog closes.
            if (LocalDataCacheManager.GetInstance().IsDialogChecked(DialogCheckedType.MoveNaedokoToPlanter))
            {
                actionYes();
                gameObject.SetActive(false);
            }

        }
        protected override void OnButtonYesClick()
        {
            base.OnButtonYesClick();
            // Saved only after the base Yes handling, and only when the check is ticked.
            if (mChecked)
            {

                LocalDataCacheManager.GetInstance().AddDialogChecked(DialogCheckedType.MoveNaedokoToPlanter);

            }
        }
    }
}

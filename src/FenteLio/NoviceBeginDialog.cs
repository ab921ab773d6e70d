/*
 * Shows three greeting messages, one per next tap, with the player's name put into the first.
 * OnEnable restarts at step 0. Once OnNext moves past step 2, the text is cleared, the dialog
 * hides itself and onComplete is invoked if it is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
    /// <summary>
    /// チュートリアルのダイアログを閲覧する用
    /// </summary>
    public class NoviceBeginDialog : BaseDialog
    {
        public Button btn_next;

        public UnityAction onComplete;

        private int mCurrentStep;

        protected override void Awake()
        {
            base.Awake();
            btn_next.onClick.AddListener(OnNext);

            txtMsg.supportRichText = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();


            // Restarts at the first message each time the dialog is shown.
            mCurrentStep = 0;
            OnMove();


        }

        public void OnNext()
        {
            mCurrentStep++;
            // The sound plays before the step changes, including on the tap that closes the
            // dialog.
            MyPage.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            OnMove();
        }

        void OnMove()
        {

            string msg = string.Empty;
            switch (mCurrentStep)
            {
                case 0:

                    // The user_name placeholder, wrapped in quotation marks and red color tags, is
                    // swapped for the player's name after the string is built.
                    msg = ("お、やっと来た。\r\n" +
                        "キミが今日からCCNE（ココネ）の育成を始める "
                        + "<color=red>" + "\u201duser_name\u201d" + "</color> だね～よろしくな～。")
                        .Replace("user_name", Model.GetInstance.UPDATE_INFO.player.name);

                    break;
                case 1:

                    msg = "ぇ？\u3000ウチは誰って？\u3000ん～…何やろ……キミのCCNE育成をサポートする…精霊、かな？\u3000まぁ、何でもえぇんやない？";

                    break;
                case 2:

                    msg = "細かいことは気にせず、ココネ育成始めてこー";

                    break;

            }


            txtMsg.text = msg;

            // Reached on step 3. The text has already been set to empty, then the dialog hides and
            // the callback runs.
            if (mCurrentStep > 2)
            {
                gameObject.SetActive(false);

                if (onComplete != null)
                {
                    onComplete();
                }
            }

        }






    }
}

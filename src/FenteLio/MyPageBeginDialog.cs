/*
 * Runs a step-by-step walkthrough over MyPage, driven by mCurrentStep: OnNext increments it, and
 * OnMove applies that step's frames, footer state and message. Some steps advance from the Next
 * button. Others hook a listener on a footer button, on another dialog's Yes button or on the
 * pot's flick callbacks, and each hook removes itself after advancing once. Enabling the dialog
 * restarts at step 0 and locks the page's switch button; disabling it restores the button and
 * removes any hooks still attached, and step 24 hides the dialog and calls onComplete.
 */
using common.mypage.mypage;
using DG.Tweening.Core.Easing;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
    public class MyPageBeginDialog : BaseDialog
    {
        /// <summary>
        /// Index of the walkthrough step; OnMove has cases 0 through 24, and any other value only
        /// rewrites txtMsg.
        /// </summary>
        private int mCurrentStep;

        public Button btn_next;

        public Image img_nosei;

        public GameObject container_msg_panel;

        /// <summary>
        /// Highlight overlays, each switched on and off by specific steps in OnMove.
        /// </summary>
        public GameObject frame;
        public GameObject frame1;
        public GameObject frame2;
        public GameObject frame3;
        public GameObject frame4;
        public GameObject frame5;
        public GameObject frame6;
        public GameObject frame7;
        public GameObject frame8;
        public GameObject frame9;
        public GameObject frame10;
        public GameObject frame11;

        /// <summary>
        /// Invoked once at step 24 after the dialog hides itself; it may be left null.
        /// </summary>
        public UnityAction onComplete;

        private common.mypage.mypage.MyPage myPage;



        protected override void Awake()
        {
            base.Awake();
            btn_next.onClick.AddListener(()=> {
                // Plays the click sound before advancing; the hooked steps advance without it.
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                OnNext();
            });
            // Rich text lets step messages carry markup tags.
            txtMsg.supportRichText = true;
        }
  
        protected override void OnEnable()
        {
            base.OnEnable();
            mCurrentStep = 0;
            // Caches the MyPage page component that the footer, switch button and pot steps all
            // use.
            myPage = SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>();
            // Greys the switch button (200/255 per channel) and disables it for the whole
            // walkthrough; OnDisable restores white and re-enables it.
            myPage.switchButton.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f);
            myPage.switchButton.GetComponent<Button>().enabled = false;
            OnMove();
        }

        void OnDisable()
        {
            myPage = SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>();
            myPage.switchButton.GetComponent<Image>().color = Color.white;
            myPage.switchButton.GetComponent<Button>().enabled = true;
            // A walkthrough closed halfway leaves no listener, callback or locked No behind.
            myPage.footer.scrollButton.onClick.RemoveListener(OnScrollClick);
            myPage.footer.ok.onClick.RemoveListener(OnOkClick);
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<RearResultDialog>().btnYes.onClick.RemoveListener(OnBtnYesClick);
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.white;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = true;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.RemoveListener(OnItemUseDialogBtnYesClick);
            myPage.pot.onFlickBegin = myPage.pot.onFlickBeginComplete = myPage.pot.onPlayFlickEndBegin = myPage.pot.onFlickEndComplete = null;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TouchResultDialog>().btnYes.onClick.RemoveListener(OnTouchResultYesClick);
        }

        void Update()
        {
            // Moving to the last sibling every frame keeps the walkthrough drawn above dialogs
            // opened later under the same parent.
            this.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Also called from inside OnMove at step 7 and from every hook, so a step can advance
        /// without the Next button.
        /// </summary>
        public void OnNext()
            {
            mCurrentStep++;
            OnMove();
        }


        IEnumerator _Move(GameObject frameObj) {
            container_msg_panel.SetActive(false);
            if (frameObj != null)
            {
                frameObj.SetActive(true);
            }
            yield return new WaitForSeconds(1);
            if (frameObj != null)
            {
                frameObj.SetActive(false);
            }
            container_msg_panel.SetActive(true);
        }

        private void OnMove()
        {
            string msg = string.Empty;
            switch (mCurrentStep)
            {
                case 0:
                    container_msg_panel.SetActive(true);
                    // The footer is locked from here until step 3 hands control to the scroll
                    // button.
                    myPage.footer.SetInteractive(false);
                    msg = "";
                    break;
                case 1:
                    msg = "";
                    break;
                case 2:
                    msg = "";
                    frame.SetActive(true);
                    break;
                case 3:
                    container_msg_panel.SetActive(false);
                    // Step 3 waits for the footer scroll button, and OnScrollClick removes itself
                    // and moves on to step 4.
                    myPage.footer.scrollButton.onClick.AddListener(OnScrollClick);
                    myPage.footer.SetInteractive(true);
                    frame1.SetActive(true);
                    frame.SetActive(false);
                    break;
                case 4:
                    frame1.SetActive(false);
                    frame2.SetActive(true);
                    msg = "";
                    container_msg_panel.SetActive(true);
                    break;
                case 5:
                    frame2.SetActive(false);
                    frame3.SetActive(true);
                    // Steps 5 and 6 switch the footer effect to objects 1 and 2, and step 7
                    // returns it to 0.
                    myPage.footer.switchEffect.SwitchObject(1);
                    msg = "";
                    break;
                case 6:
                    frame3.SetActive(false);
                    frame4.SetActive(true);
                    myPage.footer.switchEffect.SwitchObject(2);
                    msg = "";
                    break;
                case 7:
                    // Step 7 shows nothing of its own: OnNext runs step 8 first, and the switch
                    // effect is reset to 0 after that call returns.
                    OnNext();
                    myPage.footer.switchEffect.SwitchObject(0);
                    break;
                case 8:
                    myPage.footer.sb.Close();
                    frame4.SetActive(false);
                    myPage.footer.SetInteractive(false);
                    msg = "";
                    break;
                case 9:
                    msg = "";
                    break;
                case 10:
                    myPage.footer.SetInteractive(true);
                    // Reopens what step 8 closed and hands control to the footer ok button.
                    myPage.footer.sb.Open();
                    container_msg_panel.SetActive(false);
                    frame5.SetActive(true);
                    // Frame5 opens at once, but its children named GameObject, arrow_top and
                    // img_finger appear half a second later; each must exist under frame5 by that
                    // exact name.
                    StartCoroutine(_DelayShow(frame5.transform.FindChild("GameObject").gameObject, 0.5f));
                    StartCoroutine(_DelayShow(frame5.transform.FindChild("arrow_top").gameObject, 0.5f));
                    StartCoroutine(_DelayShow(frame5.transform.FindChild("img_finger").gameObject, 0.5f));
                    myPage.footer.ok.onClick.AddListener(OnOkClick);
                    break;
                case 11:
                    frame5.SetActive(false);
                    frame6.SetActive(true);
                    // Step 11 waits for Yes on RearResultDialog rather than the Next button.
                    SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<RearResultDialog>().btnYes.onClick.AddListener(OnBtnYesClick);
                    break;
                case 12:
                    container_msg_panel.SetActive(true);
                    msg = "";
                    break;
                case 13:
                    msg = "";
                    break;
                case 14:
                    msg = "";
                    break;
                case 15:
                    msg = "";
                    frame7.SetActive(true);
                    break;
                case 16:
                    msg = "";
                    frame7.SetActive(false);
                    break;
                case 17:
                    container_msg_panel.SetActive(false);
                    frame8.SetActive(true);
                    // The ItemUseDialog No button is greyed and disabled, including its Outline,
                    // so only Yes can continue; OnItemUseDialogBtnYesClick and OnDisable undo
                    // this.
                    SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.grey;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = false;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = false;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.AddListener(OnItemUseDialogBtnYesClick);
                    break;
                case 18:
                    frame8.SetActive(false);
                    frame9.SetActive(true);
                    // Each pot callback moves one step forward and then clears itself; the
                    // flick-end one also hooks the touch result dialog.
                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickBegin = OnFlickBegin;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickBeginComplete = OnFlickBeginComplete;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onPlayFlickEndBegin = OnPlayFlickEndBegin;
                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickEndComplete = OnFlickEndComplete;
                    break;
                case 19:
                    
                    frame9.SetActive(false);
                    frame10.SetActive(true);
                    break;
                case 20:
                    frame10.SetActive(true);
                    break;
                case 21:
                    frame10.SetActive(false);
                    break;
                case 22:
                    frame11.SetActive(true);
                    break;
                case 23:
                    frame11.SetActive(false);
                    container_msg_panel.SetActive(true);
                    msg = "";
                    break;
                case 24:
                    // Hides the dialog first, then calls onComplete. Disabling fires OnDisable,
                    // which unlocks the switch button and strips leftover hooks before the
                    // callback runs.
                    gameObject.SetActive(false);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    break;
            }
            Debug.Log(mCurrentStep);
            // Each call writes this step's msg, replacing the previous step's text.
            txtMsg.text = msg;
        }

        /// <summary>
        /// Activates go after delay seconds; if the coroutine is stopped first, for example by
        /// disabling this object, go stays hidden.
        /// </summary>
        IEnumerator _DelayShow(GameObject go,float delay)
        {
            yield return new WaitForSeconds(delay);
            go.SetActive(true);
        }

        IEnumerator _CheckRearResultDialog()
        {
            GameObject dialog = SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<RearResultDialog>().gameObject;
            while (!dialog.activeInHierarchy)
            {
                yield return null;
            }
            frame6.SetActive(true);
        }

            private void OnFlickEndComplete()
        {
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickEndComplete = null;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TouchResultDialog>().btnYes.onClick.AddListener(OnTouchResultYesClick);
        }

        /// <summary>
        /// Advances from the step the flick-end hook reached and unhooks itself, so a later Yes on
        /// that dialog no longer moves the walkthrough.
        /// </summary>
        private void OnTouchResultYesClick()
        {
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TouchResultDialog>().btnYes.onClick.RemoveListener(OnTouchResultYesClick);
        }

        private void OnPlayFlickEndBegin()
        {
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onPlayFlickEndBegin = null;
        }

        private void OnFlickBegin()
        {
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickBegin = null;
        }

        private void OnFlickBeginComplete()
        {
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.onFlickBeginComplete = null;
        }

        /// <summary>
        /// Removes itself before advancing, so a second click on the same button cannot skip a
        /// step.
        /// </summary>
        private void OnScrollClick()
        {
            myPage.footer.scrollButton.onClick.RemoveListener(OnScrollClick);
            OnNext();
        }

        /// <summary>
        /// Advances from step 10 once the footer ok button is pressed.
        /// </summary>
        private void OnOkClick()
        {
            myPage.footer.ok.onClick.RemoveListener(OnOkClick);
            OnNext();
            
        }

        /// <summary>
        /// Advances from step 11 to 12 after Yes on RearResultDialog.
        /// </summary>
        private void OnBtnYesClick()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<RearResultDialog>().btnYes.onClick.RemoveListener(OnBtnYesClick);
            OnNext();
        }

        /// <summary>
        /// Undoes the step 17 lock on the No button, advances to step 18, then unhooks itself.
        /// </summary>
        private void OnItemUseDialogBtnYesClick()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.white;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = true;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;
            OnNext();
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.RemoveListener(OnItemUseDialogBtnYesClick);
        }
    }
}

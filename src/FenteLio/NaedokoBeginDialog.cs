/*
 * Runs a numbered walkthrough of the seed bed page. Each value of mCurrentStep picks a message and
 * shows or hides highlight frames in OnMove. Some steps hook a listener onto a control on the
 * Naedoko page, or onto the Yes button of another dialog, and that tap calls OnNext instead of the
 * next button. OnEnable greys out and disables the No buttons of ItemUseDialog and
 * PlantMoveDialog, subscribes to their Yes buttons and starts at step 0. Most hooked listeners
 * remove themselves when they fire, and OnDisable calls Reset to remove all of them and restore
 * the No buttons. A few taps also set entries of Novice.steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{

    /// <summary>
    /// 苗床　チュートリアル　ダイアログを閲覧する用
    /// </summary>
    public class NaedokoBeginDialog : BaseDialog
    {
        public Button btn_next;
        public Image img_global_mask;
        public Image img_top_mask;
        public Image img_top_mask1;
        public Image img_nosei;

        public GameObject container_msg_panel;
        public GameObject container_msg_small_panel;

        public Text txt_msg_small;
        public GameObject arrow_top;
        public GameObject arrow_bottom;
        public GameObject arrow_bottom1;
        /// <summary>
        /// frame through frame11 are the highlight overlays; which frame belongs to which step is
        /// set only by the cases in OnMove.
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


        public UnityAction onComplete;



        /// <summary>
        /// Index that OnMove switches on. Cases exist for 0 to 22, and any other value only clears
        /// the message text.
        /// </summary>
        private int mCurrentStep;
        private UnityAction ccnektlAction;

        protected override void Awake()
        {
            base.Awake();
            // Added once in Awake, so the sound and the step advance fire once per tap for the
            // object's whole life.
            btn_next.onClick.AddListener(() =>
            {
                MyPage.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                OnNext();
            });

            // Needed for the <color=red> tags in the step 0 message.
            txtMsg.supportRichText = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The No buttons stay greyed and disabled until the matching Yes handler or Reset
            // restores them, so the player can only confirm while the walkthrough runs.
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.grey;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = false;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = false;
            // Added on every enable. Reset runs on every disable and removes it, so repeated show
            // and hide cycles do not stack handlers.
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.AddListener(OnItemUseDialogBtnYesClick);



            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponent<Image>().color = Color.grey;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.enabled = false;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = false;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnYes.onClick.AddListener(OnPlantMoveDialogBtnYesClick);

            // The walkthrough restarts from the first message each time the dialog is shown.
            mCurrentStep = 0;


            OnMove();


        }

        public void SetStep(int index)
        {
            // Only 1 and 2 do anything. They jump to step 10 (the message after the confirm tap)
            // or step 18 (after the item tap) and render it. 0 and other values leave the current
            // step as it is.
            switch (index)
            {
                case 0:

                    break;
                case 1:
                    mCurrentStep = 10;
                    OnMove();
                    break;
                case 2:
                    mCurrentStep = 18;
                    OnMove();
                    break;
            }

        }

        /// <summary>
        /// Puts the other dialogs back to normal and drops the listeners the walkthrough added to
        /// them and to the seed bed, including when the walkthrough is closed halfway.
        /// </summary>
        void OnDisable()
        {
            Reset();
        }

        public void OnNext()
        {
            mCurrentStep++;
            OnMove();
        }

        IEnumerator _Move(GameObject frameObj)
        {
            // Hides the message for one second while the frame is shown, then swaps back. If the
            // step changes within that second, this coroutine still hides its own frame and
            // reshows the panel when the wait ends.
            container_msg_panel.SetActive(false);
            if (frameObj != null)
            {
                frameObj.SetActive(true);

            }


            yield return new WaitForSeconds(1f);
            if (frameObj != null)
            {
                frameObj.SetActive(false);
            }
            container_msg_panel.SetActive(true);


        }

        void OnMove()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();

            // Steps that assign no message leave this empty, so the text box is cleared on those
            // steps.
            string msg = string.Empty;

            switch (mCurrentStep)
            {
                case 0:

                    // Shown explicitly here because steps 3 to 5 and the action steps hide the
                    // panel.
                    container_msg_panel.SetActive(true);
                    msg = "まずはココネ育成の基本中の基本、" +
                        "<color=red>苗床（なえどこ）</color>について説明するわ";
                    break;
                case 1:
                    msg = "苗床ではココネの元になる蜜\r" +
                        "ココネクタルを配合して作る\r" +
                        "種球(たねたま)を土に植えて、\r" +
                        "ココネの赤ちゃん・タネコを育てる\r" +
                    "場所なんよ";
                    break;
                case 2:

                    msg = "って、言葉で説明してもわかりづらいやろうから、" +
                       "実際にやりながら覚えてこ";
                    break;
                case 3:
                    msg = "最初に種球を植えるとこを選んでタップして決めるやけど……\r" +
                           "ん～、今回はここにしよっか\r";

                    StartCoroutine(_Move(frame));
                    break;
                case 4:

                    msg = "んで、つぎに配合するココネクタルを選ぶ。もう「赤」と「青」と「緑」のココネクタルはうちからのプレゼントや！\r";

                    StartCoroutine(_Move(frame1));
                    break;
                case 5:
                    msg = "それじゃ、まずは「赤」から選んでみよー\r";
                    StartCoroutine(_Move(frame2));

                    break;
                case 6:
                    // Waits for a tap on the first ccnektls button. OnCCNEKTLClick advances to
                    // step 7 and unhooks itself.
                    container_msg_panel.SetActive(false);
                    frame3.SetActive(true);
                    naedoko.ccnektls[0].onClick.AddListener(OnCCNEKTLClick);

                    break;
                case 7:
                    frame3.SetActive(false);
                    frame4.SetActive(true);

                    // Advances to step 8 once the slider reaches 10.
                    StartCoroutine(_CheckSlider());

                    break;
                case 8:
                    frame4.SetActive(false);
                    frame5.SetActive(true);
                    // Selects red, forces the slider to 10, then selects blue by setting
                    // mSelectCcnetktl before calling OnCcnetktlClick(1). Reset removes this
                    // listener when the dialog closes, so a replay adds it only once.
                    frame5.GetComponentInChildren<Button>().onClick.AddListener(() =>
                    {
                        naedoko.OnCcnetktlClick(0);
                        naedoko.subSlider.value = 10f;
                        naedoko.mSelectCcnetktl = naedoko.ccnektls[1].gameObject;
                        naedoko.OnCcnetktlClick(1);
                        OnNext();
                    });

                    break;
                case 9:
                    frame6.SetActive(true);
                    frame5.SetActive(false);
                    // Removed in OnConfirmClick, which also sets steps[1] = 1 and moves on after
                    // 0.5 s.
                    naedoko.btn_confirm.onClick.AddListener(OnConfirmClick);
                    break;
                case 10:
                    frame6.SetActive(false);
                    container_msg_panel.SetActive(true);
                    msg = "それじゃ、まずは「赤」の " +
                        "ココネクタルを選んでみよー " +
                        "今回は・・・特別におまけのおまけで " +
                        "10ml !でどうや! " +
                        "これで種植えしてみよー";
                    break;
                case 11:
                    msg = "あ、ちなみに、「白」と「黒」の " +
                        "ココネクタルはなかなか手に入らない " +
                        "貴重なもんやから、配合したら " +
                        "貴重なココネが生まれるかもしれんな~!";
                    break;

                case 12:
                    msg = "んじゃ、種球についてもうちょっとだけ\r" +
                        "詳しく説明するな";


                    frame7.SetActive(true);
                    // The CanvasGroup is added the first time step 12 is entered and reused after.
                    if (frame7.GetComponent<CanvasGroup>() == null)
                        frame7.AddComponent<CanvasGroup>();
                    // With raycasts off, taps pass through frame7 to the controls under it while
                    // the frame stays visible.
                    frame7.GetComponent<CanvasGroup>().blocksRaycasts = false;

                    break;
                case 13:



                    msg = "種球は配合によっていろんな色に\r" +
                        "なったり、タネコになる時間が異なったり\r" +
                        "するんやけど、それはどのタネコが\r" +
                        "生まれるかの目安でしかないから\r" +
                        "気にしすぎんようにな~";


                    break;
                case 14:

                    msg = "それでもパパッと育てたい! \r" +
                          "っていうせっかちなキミには、これや!";

                    frame8.SetActive(true);
                    frame7.SetActive(false);

                    break;
                case 15:


                    frame8.SetActive(false);
                    msg = "ココ湯を使えばなんと、時間を短縮して\r" +
                        "すぐにタネコになるんや!\r" +
                        "ココ湯、すごない?\r\r" +
                        "ほな、早速使ってみよー";

                    break;
                case 16:

                    container_msg_panel.SetActive(false);
                    // No listener is hooked here, so leaving this step relies on btn_next.
                    frame9.SetActive(true);
                    break;
                case 17:

                    // OnCormClick sets steps[2], unhooks itself and moves on after 0.5 s.
                    naedoko.items[0].img_cormicon.GetComponent<Button>().onClick.AddListener(OnCormClick);



                    break;
                case 18:

                    container_msg_panel.SetActive(true);
                    // Same CanvasGroup pattern as step 12. Step 20 later reads this CanvasGroup
                    // to turn raycasts back on.
                    if (frame9.GetComponent<CanvasGroup>() == null)
                        frame9.AddComponent<CanvasGroup>();
                    frame9.GetComponent<CanvasGroup>().blocksRaycasts = false;


                    msg = "ココ湯を使えばなんと、時間を短縮して\r" +
                      "すぐにタネコになるんや!\r" +
                      "ココ湯、すごない?\r\r" +
                      "ほな、早速使ってみよー";
                    break;
                case 19:
                    msg = "ほい、生まれたのがタネコや\r" +
                        "かわええやろ?\r\r" +
                        "タネコを育てるには苗床じゃせまいから、\r" +
                        "プランターに移さなきゃあかんねん";
                    break;
                case 20:
                    container_msg_panel.SetActive(false);
                    // Turns taps back on for frame9 and its children after step 18 let them pass
                    // through.
                    frame9.GetComponent<CanvasGroup>().blocksRaycasts = true;
                    break;
                case 21:
                    frame10.SetActive(true);
                    frame9.SetActive(false);
                    // The MenuButton is searched among inactive children too. OnMenuClick unhooks
                    // itself and advances to step 22.
                    naedoko.GetComponentInChildren<MenuButton>(true).GetComponent<Button>().onClick.AddListener(OnMenuClick);
                    break;
                case 22:
                    frame10.SetActive(false);
                    frame11.SetActive(true);
                    StartCoroutine(_ShowMask());
                    // Index 0 is the first Button under the Menu, inactive ones included.
                    // OnMenuButtonClick ends the walkthrough.
                    naedoko.GetComponentInChildren<Menu>(true).GetComponentsInChildren<Button>(true)[0].onClick.AddListener(OnMenuButtonClick);

                    break;
            }
            Debug.Log(mCurrentStep);
            // Written after the switch, so each step replaces the previous message, even with an
            // empty one.
            txtMsg.text = msg;

        }

        void OnMenuClick()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();
            naedoko.GetComponentInChildren<MenuButton>(true).GetComponent<Button>().onClick.RemoveListener(OnMenuClick);
            OnNext();
        }

        void OnMenuButtonClick()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();
            naedoko.GetComponentInChildren<Menu>(true).GetComponentsInChildren<Button>(true)[0].onClick.RemoveListener(OnMenuButtonClick);

            // Called before deactivating. Deactivation runs OnDisable and Reset, which stops this
            // object's coroutines and removes its remaining listeners.
            Novice.GetInstance().CheckNovice(0);

            gameObject.SetActive(false);
        }

        IEnumerator _ShowMask()
        {
            yield return new WaitForSeconds(0.5f);
            // Looks the children up by name 0.5 s after step 22 starts. A missing name makes
            // FindChild return null, and the SetActive call then throws.
            frame11.transform.FindChild("img_mask").gameObject.SetActive(true);
            frame11.transform.FindChild("GameObject").gameObject.SetActive(true);
            frame11.transform.FindChild("arrow_top").gameObject.SetActive(true);
        }

        /// <summary>　コンテナを表示
        /// 
        /// </summary>
        void ShowContainer()
        {

            container_msg_panel.SetActive(true);

        }

        void OnCormClick()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();
            // Recorded before the 0.5 s delay, so it is set even if the dialog closes before the
            // advance.
            Novice.GetInstance().steps[2] = 1;

            naedoko.items[0].img_cormicon.GetComponent<Button>().onClick.RemoveListener(OnCormClick);

            StartCoroutine(_DelayNext(0.5f));



        }

        void OnItemUseDialogBtnYesClick()
        {
            // Restores the No button before advancing, then unhooks, so this handler runs at most
            // once per enable.
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.white;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = true;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;

            OnNext();

            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.RemoveListener(OnItemUseDialogBtnYesClick);
        }

        void Reset()
        {
            // Reverses everything OnEnable and the action steps added. RemoveListener on a handler
            // that was never added leaves the event unchanged, so this is valid at any step.
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponent<Image>().color = Color.white;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.enabled = true;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;
            MyPage.GetInstance().GetDialog<ItemUseDialog>().btnYes.onClick.RemoveListener(OnItemUseDialogBtnYesClick);

            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponent<Image>().color = Color.white;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.enabled = true;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;

            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnYes.onClick.RemoveListener(OnPlantMoveDialogBtnYesClick);

            // The taps the walkthrough waits for on the seed bed and its own step-8 button.
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();
            naedoko.ccnektls[0].onClick.RemoveListener(OnCCNEKTLClick);
            // The step 8 handler is a lambda with no stored reference, so it can only be cleared
            // by removing every listener on that button.
            frame5.GetComponentInChildren<Button>(true).onClick.RemoveAllListeners();
            naedoko.btn_confirm.onClick.RemoveListener(OnConfirmClick);
            naedoko.items[0].img_cormicon.GetComponent<Button>().onClick.RemoveListener(OnCormClick);
            naedoko.GetComponentInChildren<MenuButton>(true).GetComponent<Button>().onClick.RemoveListener(OnMenuClick);
            naedoko.GetComponentInChildren<Menu>(true).GetComponentsInChildren<Button>(true)[0].onClick.RemoveListener(OnMenuButtonClick);
        }

        void OnPlantMoveDialogBtnYesClick()
        {
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponent<Image>().color = Color.white;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.enabled = true;
            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnNo.GetComponentInChildren<Outline>(true).enabled = true;

            OnNext();

            // Set after OnNext. The flag is written even if the step OnNext reached changes other
            // state first.
            Novice.GetInstance().steps[3] = 1;


            MyPage.GetInstance().GetDialog<PlantMoveDialog>().btnYes.onClick.RemoveListener(OnPlantMoveDialogBtnYesClick);

        }

        IEnumerator _CheckSlider()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();

            // Starts at 0, so the loop runs at least one frame. For example, a slider at 7 keeps
            // it waiting, and at 10 the loop exits and calls OnNext.
            float sliderValue = 0f;
            while (sliderValue < 10f)
            {
                sliderValue = naedoko.subSlider.value;
                yield return null;
            }

            OnNext();
        }

        void OnConfirmClick()
        {
            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();

            // Unhooked before the delayed advance, so a second quick tap cannot schedule a second
            // step.
            naedoko.btn_confirm.onClick.RemoveListener(OnConfirmClick);
            StartCoroutine(_DelayNext(0.5f));
            Novice.GetInstance().steps[1] = 1;

        }

        IEnumerator _DelayNext(float delay)
        {
            // Unity stops this coroutine if the GameObject is deactivated during the wait, so a
            // closed walkthrough does not advance.
            yield return new WaitForSeconds(delay);

            OnNext();
        }

        void OnCCNEKTLClick()
        {
            // Advancing first is fine here because step 7 does not touch ccnektls.
            OnNext();

            Naedoko naedoko = MyPage.GetInstance().GetPage<Naedoko>();
            naedoko.ccnektls[0].onClick.RemoveListener(OnCCNEKTLClick);
        }


        void ShowMsgPanel(int panelType)
        {
            // Hides both panels first, then shows the one picked: 0 shows the full panel, 1 the
            // small one, and any other value leaves both hidden.
            container_msg_panel.SetActive(false);
            container_msg_small_panel.SetActive(false);

            switch (panelType)
            {
                case 0:
                    container_msg_panel.SetActive(true);
                    break;
                case 1:
                    container_msg_small_panel.SetActive(true);
                    break;
            }

        }

        void ShowMask(int maskType)
        {

            // Same pattern as ShowMsgPanel: 0, 1 and 2 pick one mask, and other values hide all
            // three.
            img_global_mask.gameObject.SetActive(false);
            img_top_mask.gameObject.SetActive(false);
            img_top_mask1.gameObject.SetActive(false);

            switch (maskType)
            {

                case 0:
                    img_global_mask.gameObject.SetActive(true);
                    break;
                case 1:
                    img_top_mask.gameObject.SetActive(true);
                    break;
                case 2:
                    img_top_mask1.gameObject.SetActive(true);
                    break;

            }

        }

    }
}

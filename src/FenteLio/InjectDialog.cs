/*
 * Shows the injection confirmation. Inject compares the player's SOL with the injection cost from
 * Model and switches between an affordable panel and a shortfall panel. The Yes listener wired in
 * Awake sends the inject request for the current planter. Inject stores the caller's callback, and
 * the Yes listener reads it only at click time, so Inject should run before each display.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace FenteLio
{
    public class InjectDialog : BaseConfirmDialog
    {
        public Text txt_sol_num;

        public Text txt_sol_num1;

        public Text txt_msg1;

        public Text txt_msg2;

        public GameObject container_has;

        public Text txt_title_has;

        public Text txt_title_need;

        public Text txt_sol_num2;

        public Text txt_sol_num3;

        public GameObject container_no;

        public Button btn_shop;

        private UnityAction completeAction;


        protected override void Awake()
        {
            base.Awake();
            txtTitle.text = "注射";
            txtMsg.text = "注射を打つと回復時間が\n短縮されます。";
            txt_msg1.text = "注射を打ちますか？";
            txt_msg2.text = "SOLが足りません";
            txt_title_has.text = "所持数";
            txt_title_need.text = "必要数";
            // Opens the shop page through MyPage and moves it to entry 0.
            btn_shop.onClick.AddListener(()=> {
                SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<Shop>(false).Goto(0);
            });
            btnYes.onClick.AddListener(()=> {
                // Builds a fresh InjectData on every click for the planter at index CurrentPlantID
                // in planter_list, and hands over the callback last stored by Inject.
                InjectLogic injectLogic = GetComponent<InjectLogic>() ;
                injectLogic.inject = new InjectData();
                injectLogic.inject.id = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID].id;
                injectLogic.complete = completeAction;
                injectLogic.SendAPI();
            });
        }



        public void Inject(UnityAction action)
        {
            completeAction = action;
            // Remaining SOL after paying. For example, sol 120 and injection_v 50 give 70, shown
            // next to 120, while sol 30 gives -20 and the shortfall panel shows 30 and 50 instead.
            int num = Model.GetInstance.UPDATE_INFO.player.sol - Model.GetInstance.UPDATE_INFO.parameters.injection_v;
            if (num < 0)
            {
                txt_sol_num2.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                txt_sol_num3.text = Model.GetInstance.UPDATE_INFO.parameters.injection_v + string.Empty;
                container_has.SetActive(false);
                container_no.SetActive(true);
            }
            else
            {
                txt_sol_num.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                txt_sol_num1.text = num + string.Empty;
                container_has.SetActive(true);
                container_no.SetActive(false);
            }
        }
    }
}

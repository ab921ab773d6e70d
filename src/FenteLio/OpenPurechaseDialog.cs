/*
 * Asks the player to confirm spending SOL on an entry of the other-shop data. OnAwake builds a
 * dictionary from shopOtherJson. Purechase looks up an entry by id, shows the matching item icon
 * and text, and compares the player's SOL with need_sol_num to pick either the confirm container
 * or the not-enough container. It then sets actionYes to send the request through the
 * ShopOpenLogic component on the same GameObject and close the dialog, passing the caller's
 * callback along.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace FenteLio
{
    public class OpenPurechaseDialog : BaseConfirmDialog
    {

        public Text txt_item_num;
        public Text txt_item_num1;
        public Text txt_sol_num;
        public Text txt_sol_num1;
        public Text txt_msg1;
        public Text txt_msg2;
        public Text txt_msg3;
        public GameObject[] items;

        public GameObject container_hasitem;

        public GameObject container_noitem;

        public Button btn_close1;

        public Text txt_sol_has;
        public Text txt_sol_need;

        public Text txt_sol_num2;

        public Text txt_sol_num3;


        Dictionary<int, ShopOtherJson.ShopOtherData> shopOtherDic;


        protected override void OnAwake()
        {
            // Built once, so Purechase reads whatever the data held when the dialog woke.
            shopOtherDic = JsonManager.GetInstance().GetDictionary<ShopOtherJson.ShopOtherData>(JsonManager.GetInstance().shopOtherJson.data);

            btn_close1.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);

            });

            txt_sol_has.text = "所持数";
            txt_sol_need.text = "必要数";
        }

        public void Purechase(int openId, UnityAction action = null)
        {
            // The Dictionary indexer throws KeyNotFoundException for an id that is not in the
            // data.
            var openData = shopOtherDic[openId];

            foreach (var i in items)
                i.SetActive(false);
            // target_type is 1-based. For example, target_type 1 shows items[0], and a value of 0
            // or above items.Length throws.
            items[openData.target_type - 1].SetActive(true);


            txtTitle.text = openData.popup_title;
            txtMsg.text = openData.popup_title;
            txt_msg1.text = openData.popup_description;
            txt_msg2.text = openData.popup_confirm;
            txt_msg3.text = "SOLが足りません";
            // SOL left after paying. For example, sol 500 and need 300 give 200. Sol 100 and need
            // 300 give -200, which shows the not-enough container.
            var result = Model.GetInstance.UPDATE_INFO.player.sol - openData.need_sol_num;


            if (result < 0)
            {

                txt_sol_num2.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                txt_sol_num3.text = openData.need_sol_num + string.Empty;
                container_hasitem.SetActive(false);
                container_noitem.SetActive(true);
            }
            else
            {
                // Shows the level change as lv-1 to lv. For example, lv 3 shows 2 and 3.
                txt_item_num.text = (openData.lv - 1) + string.Empty;
                txt_item_num1.text = (openData.lv) + string.Empty;
                txt_sol_num.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                txt_sol_num1.text = result + string.Empty;


                container_hasitem.SetActive(true);
                container_noitem.SetActive(false);
            }



            // Assigned on both branches, replacing any action from an earlier call.
            actionYes = () =>
            {
                var shopOpenLogic = GetComponent<ShopOpenLogic>();
                shopOpenLogic.id = openId;
                shopOpenLogic.complete = action;
                shopOpenLogic.SendAPI();
                gameObject.SetActive(false);
            };


        }



    }
}

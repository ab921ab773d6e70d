/*
 * Fills a purchase confirmation for one shop exchange entry. Purechase looks up the exchange and
 * its item in dictionaries built once in OnAwake, shows the owned and resulting counts plus SOL
 * before and after, and arms actionYes to send the exchange request. Items with ids 1 to 5 take
 * their owned count from player_basicwater, and higher ids take it from player_items. When the SOL
 * balance would go negative, a shortfall panel replaces the count panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
    public class ItemPurechaseDialog : BaseConfirmDialog
    {
        public Image img_item;

        public Text txt_item_num;

        public Text txt_item_num1;

        public Text txt_sol_num;

        public Text txt_sol_num1;

        public Text txt_msg1;

        public Text txt_msg2;

        public Text txt_msg3;


        public GameObject container_hasitem;

        public Text txt_sol_num2;

        public Text txt_sol_num3;

        public GameObject container_noitem;

        private Dictionary<int, ItemJson.ItemData> mDic;

        private Dictionary<int, ShopExchangeJson.ShopExchangeData> exchangeDic;

        /// <summary>
        /// Runs from BaseConfirmDialog.Awake after the base setup, so both lookup tables exist
        /// before any Purechase call.
        /// </summary>
        protected override void OnAwake()
        {
            mDic = SingleMonoBehaviour<JsonManager>.GetInstance().GetDictionary<ItemJson.ItemData>(SingleMonoBehaviour<JsonManager>.GetInstance().itemJson.data);
            exchangeDic = SingleMonoBehaviour<JsonManager>.GetInstance().GetDictionary<ShopExchangeJson.ShopExchangeData>(SingleMonoBehaviour<JsonManager>.GetInstance().shopExchangeJson.data);
            btn_close1.onClick.AddListener(()=> {
                gameObject.SetActive(false);
            });
            txt_sol_has.text = "所持数";
            txt_sol_need.text = "必要数";
        }

        public Button btn_close1;

        public Text txt_sol_has;

        public Text txt_sol_need;



        /// <summary>
        /// Throws KeyNotFoundException if itemExchangeId, or the item id it names, is absent from
        /// the tables; action becomes the completion callback of the exchange request.
        /// </summary>
        public void Purechase(int itemExchangeId,UnityAction action = null)
        {
            ShopExchangeJson.ShopExchangeData exchange = exchangeDic[itemExchangeId];
            int item_id = exchange.m_item_id;
            var  item = mDic[item_id];
            img_item.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetItemSprite(item.id);
            txtTitle.text = item.name + "購入";
            txtMsg.text   = item.name;
            txt_msg1.text = item.description;
            txt_msg2.text = item.name + "購入しますか？";
            txt_msg3.text = "SOLが足りません";
            // Re-shown on every call because ids of 100 and above hide it further down, and the
            // same dialog instance is reused.
            txt_item_num.transform.parent.gameObject.SetActive(true);
			if (item_id >= 6)
			{
				ItemInfo aItem = null;
				// Scans every owned item without breaking, so if an id appears twice the last
				// entry wins; with no entry, aItem stays null and the owned count shows 0.
				foreach (var info in Model.GetInstance.UPDATE_INFO.player_items)
				{
					if (info.m_item_id == item_id)
					{
						aItem = info;
					}
				}
                Debug.Log(exchange.need_sol_num);
                // For example, sol 500 and need_sol_num 300 leave 200, and owning 2 with item_num
                // 3 then shows 2 becoming 5.
                int num = Model.GetInstance.UPDATE_INFO.player.sol - exchange.need_sol_num;
                if (num < 0)
                {
                    txt_sol_num2.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                    txt_sol_num3.text = exchange.need_sol_num + string.Empty;
                    container_hasitem.SetActive(false);
                    container_noitem.SetActive(true);
                }
                else
                {
                    if (aItem != null)
                    {
                        txt_item_num.text = aItem.num.ToString();
                        txt_item_num1.text = (aItem.num + exchange.item_num) + string.Empty;
                    }
                    else
                    {
                        txt_item_num.text = "0";
                        txt_item_num1.text = (exchange.item_num) + string.Empty;
                    }
                    txt_sol_num.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                    txt_sol_num1.text = num + string.Empty;
                    container_hasitem.SetActive(true);
                    container_noitem.SetActive(false);
                }

                // Ids of 100 and above keep the SOL rows but lose the item count row.
                if (item_id >= 100)
				{
					txt_item_num.transform.parent.gameObject.SetActive(false);
				}
            }
            else
			{
				int num = 0;
				// Any id below 6 other than 1 to 5 matches no case and shows an owned count of 0.
				switch (item_id)
				{
					case 1: num = Model.GetInstance.UPDATE_INFO.player_basicwater.water1; break;
					case 2: num = Model.GetInstance.UPDATE_INFO.player_basicwater.water2; break;
					case 3: num = Model.GetInstance.UPDATE_INFO.player_basicwater.water3; break;
					case 4: num = Model.GetInstance.UPDATE_INFO.player_basicwater.water4; break;
					case 5: num = Model.GetInstance.UPDATE_INFO.player_basicwater.water5; break;
				}
                Debug.Log(exchange.need_sol_num);
                int num1 = Model.GetInstance.UPDATE_INFO.player.sol - exchange.need_sol_num;
                if (num1 < 0)
                {
                    txt_sol_num2.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                    txt_sol_num3.text = exchange.need_sol_num + string.Empty;
                    container_hasitem.SetActive(false);
                    container_noitem.SetActive(true);
                }
                else
                {
                    txt_item_num.text = num.ToString();
                    txt_item_num1.text = (num + exchange.item_num) + string.Empty;
                    txt_sol_num.text = Model.GetInstance.UPDATE_INFO.player.sol + string.Empty;
                    txt_sol_num1.text = num1 + string.Empty;
                    container_hasitem.SetActive(true);
                    container_noitem.SetActive(false);
                }
                
            }
			// Set on every call, in the shortfall case as well. It captures this call's exchange
			// id and callback, sends the request through the attached ShopItemExchangeLogic, then
			// hides the dialog.
			actionYes = () => {
                ShopItemExchangeLogic purechaseLogic = this.GetComponent<ShopItemExchangeLogic>();
                purechaseLogic.id = itemExchangeId;
                purechaseLogic.complete = action;
                purechaseLogic.SendAPI();
                gameObject.SetActive(false);
			};

        }
    }
}

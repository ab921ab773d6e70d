/*
 * Confirms using one owned item on the current planter or player. Each Show method can store in
 * actionYes a closure that fills and sends a request through a logic component on this object, and
 * ShowItem then fills the dialog from the item table and the player's owned count. If that item's
 * dialog type was recorded earlier, ShowItem runs actionYes at once and hides the dialog.
 * OnButtonYesClick records the type, and its switch must map the same ids to the same
 * DialogCheckedType values as the switch in ShowItem.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace FenteLio
{
    public class ItemUseDialog : BaseConfirmDialog
    {
        public enum ItemType { TimeUp = 8 } // item ids; 8 is the heart-share time item (ShowCommunicationItem)
        public Image img_item;

        public Text txt_item_num;

        public Text txt_msg1;

        public Text txt_msg2;

        public GameObject container_hasitem;

        public GameObject container_noitem;

        public Button btn_shop;

        public Text txt_noitem;

        private ItemJson.ItemData mItemData;

        private Dictionary<int, ItemJson.ItemData> mDic;

        /// <summary>
        /// Called from BaseConfirmDialog.Awake; the shop button opens the shop page at entry 1 and
        /// hides this dialog.
        /// </summary>
        protected override void OnAwake()
        {
            btn_shop.GetComponentInChildren<Text>(true).text = "ショップ";
            btn_shop.onClick.AddListener(()=> {
                SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<Shop>(false).Goto(1);
                gameObject.SetActive(false);
            });
            mDic = SingleMonoBehaviour<JsonManager>.GetInstance().GetDictionary<ItemJson.ItemData>(SingleMonoBehaviour<JsonManager>.GetInstance().itemJson.data);
            soundYes = SESound.SE_003;
        }

        /// <summary>
        /// mDic[id] throws KeyNotFoundException for an id missing from the table, so the null check
        /// below only covers an entry stored as null.
        /// </summary>
        void ShowItem(int id)
        {
            var item  = mDic[id];
            mItemData = item;
            if (item != null)
            {
                img_item.sprite = SingleMonoBehaviour<MyPage>.GetInstance().sprite_commons[item.image_resource];
                int num = GetItemNum(id);
                txtTitle.text = item.name + "使用";
                txtMsg.text     = item.name;
                txt_msg1.text   = item.description;
                txt_item_num.text = "X" + num;
                // A zero or negative owned count shows the no-item panel with the close button;
                // otherwise the confirm panel shows and the close button is hidden.
                if (num <= 0)
                {
                    container_hasitem.SetActive(false);
                    container_noitem.SetActive(true);
                    btnClose.gameObject.SetActive(true);
                    txt_noitem.text = item.name + "を所持していません";
                }
                else
                {
                    txt_msg2.text = item.name + "を使用しますか?";
                    container_hasitem.SetActive(true);
                    container_noitem.SetActive(false);
                    btnClose.gameObject.SetActive(false);

                    // Only ids 6, 7, 8 and 10 can auto-confirm, and any other id leaves hasChecked
                    // false so the prompt stays.
                    bool hasChecked = false;
                    switch (id)
                    {
                        case 6:
                            hasChecked = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsDialogChecked(DialogCheckedType.ItemUseKokoyu);
                            break;
                        case 7:
                            hasChecked = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsDialogChecked(DialogCheckedType.ItemUsePlanterRecoverHear);
                            break;
                        case (int)ItemType.TimeUp:
                            hasChecked = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsDialogChecked(DialogCheckedType.ItemUseCommunicationItem);
                            break;
                        case 10:
                            hasChecked = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsDialogChecked(DialogCheckedType.ItemUsePlayRecover);
                            break;
                        default:
                            break;
                    }
                    // Runs whatever closure actionYes holds without waiting for Yes; with none,
                    // the prompt stays open.
                    if (hasChecked && actionYes != null)
                    {
                        actionYes.Invoke();
                        gameObject.SetActive(false);
                    }
                    
                }
            }
        }


        /// <summary>
        /// Owned count of an item id from player_items, 0 when absent; with duplicate entries the
        /// last one wins.
        /// </summary>
        public static int GetItemNum(int id)
        {
            int num = 0;
            foreach (var info in Model.GetInstance.UPDATE_INFO.player_items)
            {
                if (info.m_item_id == id)
                {
                    num = info.num;
                }
            }
            return num;
        }

        public void ShowKokoyu(UnityAction action = null)
        {
            ShowItem(6);
        }

        /// <summary>
        /// The closure adds PlanterCommunicationItemLogic on first use, reads the current planter
        /// id only when it runs, and wraps action so that a null action is skipped.
        /// </summary>
        public void ShowCommunicationItem(UnityAction action = null)
        {
            actionYes = () => {
                if (GetComponent<PlanterCommunicationItemLogic>() == null)
                {
                    gameObject.AddComponent<PlanterCommunicationItemLogic>();
                }
                GetComponent<PlanterCommunicationItemLogic>().complete = ()=> {
                    if (action != null)
                    {
                        action.Invoke();
                    }
                };
                // A new request object is built on each run, so no earlier id carries over.
                GetComponent<PlanterCommunicationItemLogic>().planterCommunicationItem = new PlanterCommunicationItem();
                GetComponent<PlanterCommunicationItemLogic>().planterCommunicationItem.id = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID].id;
                GetComponent<PlanterCommunicationItemLogic>().SendAPI();
            }; 
            ShowItem((int)ItemType.TimeUp);
        }

        public void ShowPlanterRecoverHear(UnityAction action = null)
        {
            // Unlike the communication item, this expects PlanterRecoverHearLogic to be attached
            // already, and it sends the planter id as a string.
            actionYes = () => {
                GetComponent<PlanterRecoverHearLogic>().complete = () => {
                    if (action != null)
                    {
                        action.Invoke();
                    }
                };
                GetComponent<PlanterRecoverHearLogic>().planterRecoverHear = new PlanterRecoverHear();
                GetComponent<PlanterRecoverHearLogic>().planterRecoverHear.id = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID].id.ToString();
                GetComponent<PlanterRecoverHearLogic>().SendAPI();
            };
            ShowItem(7);
        }

        public void ShowPlayRecover(UnityAction action = null)
        {
            // Sends PlayerRecoverLogic with mode 1; no planter id is involved.
            actionYes = () => {
                GetComponent<PlayerRecoverLogic>().complete = () => {
                    if (action != null)
                    {
                        action.Invoke();
                    }
                };
                GetComponent<PlayerRecoverLogic>().mode = 1;
                GetComponent<PlayerRecoverLogic>().SendAPI();
            };
            ShowItem(10);
        }

        /// <summary>
        /// Runs the base Yes handling, then decrements num on the cached ItemData entry from the
        /// shared table. When mChecked is set, it stores the item's dialog type so the next
        /// ShowItem for that id confirms without asking.
        /// </summary>
        protected override void OnButtonYesClick()
        {
            base.OnButtonYesClick();
            if (mItemData != null)
            {
                mItemData.num --;
                if (mChecked)
                {
                    // Keep these cases matched with the switch in ShowItem, or a stored choice
                    // will never be read.
                    switch (mItemData.id)
                    {
                        case 6:
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddDialogChecked(DialogCheckedType.ItemUseKokoyu);
                            break;
                        case 7:
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddDialogChecked(DialogCheckedType.ItemUsePlanterRecoverHear);
                            break;
                        case (int)ItemType.TimeUp:
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddDialogChecked(DialogCheckedType.ItemUseCommunicationItem);
                            break;
                        case 10:
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddDialogChecked(DialogCheckedType.ItemUsePlayRecover);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        

        
    }
}

/*
 * Fills one shop exchange row from a shop entry and its item record, shows how many the player
 * owns, and opens a purchase dialog for the entry's id. When the purchase completes,
 * CompleteHandler calls refreshExchange with "1".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

public class ExchangeItem : MonoBehaviour
{
    public Image iconField;
    public Text nameField;
    public Text numField;
    public Text descriptionField;
    public Text solField;

    private ShopExchangeJson.ShopExchangeData shopData;

    //刷新
    public UnityAction<string> refreshExchange;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="shopData"></param>
    /// <param name="itemData"></param>
    /// <param name="isSuit"></param>
    public void Init(ShopExchangeJson.ShopExchangeData shopData, ItemJson.ItemData itemData, bool isSuit)
    {
        this.shopData = shopData;
        // The icon changes only when the sprite key exists; otherwise iconField keeps the sprite
        // it already had.
        if (SingleMonoBehaviour<MyPage>.GetInstance().sprite_commons.ContainsKey(itemData.image_resource))
        {
            iconField.sprite = SingleMonoBehaviour<MyPage>.GetInstance().sprite_commons[itemData.image_resource];
        }
        nameField.text = itemData.name;

        // When isSuit is true the owned-count text is hidden and GetNum is never called.
        if (!isSuit)
        {
            numField.text = string.Format("所持数 {0}個", GetNum());
            numField.gameObject.SetActive(true);
        }
        else
        {
            numField.gameObject.SetActive(false);
        }

        descriptionField.text = itemData.description;
        solField.text = shopData.need_sol_num.ToString();
    }

    private int GetNum()
    {
        // Ids 1 through 5 are read straight from player_basicwater, indexed by the id itself. Any
        // other id is searched in player_items. An id with no entry counts as 0.
        if (shopData.m_item_id >= 1 && shopData.m_item_id <= 5)
        {
            return Model.GetInstance.UPDATE_INFO.player_basicwater[shopData.m_item_id];
        }

        var item = Model.GetInstance.UPDATE_INFO.player_items.FirstOrDefault(result => result.m_item_id == shopData.m_item_id);
        if (item != null)
        {
            return item.num;
        }
        return 0;
    }

    public void ButtonHandler()
    {
        var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ItemPurechaseDialog>();
        dialog.Purechase(shopData.id, CompleteHandler);
    }

    private void CompleteHandler()
    {
        if (refreshExchange != null)
        {
            refreshExchange.Invoke("1");
        }
    }
}

/*
 * One level button of an upgrade row. SetData compares the player's level with the entry's lv and
 * picks one of three states: next level, already reached, or further ahead. A click reports the
 * button's index, the entry id and whether it is the next level through buttonClick.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.UI;
using UnityEngine.Events;

public class OtherItemButton : MonoBehaviour {
    public Button button;
    public GameObject unlock;
    public Text lockText;  //アンロック必要Lv
    public Text unlockText;  //アンロックしたLv
    public GameObject border;

    private ShopOtherJson.ShopOtherData shopOtherData;
    private int type;
    private int id;
    public UnityAction<int, int,bool> buttonClick;
    private bool isUnlockable;

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="shopOtherData">Shop other data.</param>
    /// <param name="currentLv">Current lv.</param>
    public void SetData(ShopOtherJson.ShopOtherData shopOtherData,int currentLv, int type,int id)
    {
        this.shopOtherData = shopOtherData;
        this.type = type;
        this.id = id;
        // This is the next level. For example, currentLv 2 against lv 3 makes the button
        // unlockable, shows the "possible" label and shows the border.
        if (currentLv == (shopOtherData.lv - 1))
        {
            //開放可能な場合
            isUnlockable = true;
            button.enabled = true;
            ShowUnlock(false);
            border.SetActive(true);
        }
        else if (currentLv >= shopOtherData.lv)
        {
            //リリースしている場合
            isUnlockable = false;
            button.enabled = false;
            ShowUnlock(true);
        }
        else {
            //リリースしていない場合
            isUnlockable = false;
            button.enabled = true;
            unlock.SetActive(false);
            lockText.text = string.Format("Lv.{0}", shopOtherData.lv);
        }
    }

    private void ShowUnlock(bool isUnlocked)
    {
        unlock.SetActive(true);
        // Types 0 and 2 use the 強化 wording and type 1 uses 解放. For any other type, unlockText is
        // left unchanged.
        if (type == 0 || type == 2)
        {
            unlockText.text = string.Format(isUnlocked ? "<color=#763a3a>Lv.{0}\n強化済</color>" : "<color=#763a3a>Lv.{0}\n強化可能</color>", shopOtherData.lv);
        }
        else if (type == 1)
        {
            unlockText.text = string.Format(isUnlocked ? "<color=#763a3a>Lv.{0}\n解放済</color>" : "<color=#763a3a>Lv.{0}\n解放可能</color>", shopOtherData.lv);
        }
    }

    public void ButtonHandler()
    {
        if (buttonClick != null)
        {
            //idとデータ、アンロックフラグ
            buttonClick.Invoke(id,shopOtherData.id,isUnlockable);
        }
    }
}

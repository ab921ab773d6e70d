/*
 * Builds a horizontal row of upgrade-level buttons, one per shop entry, of which four are visible
 * at a time. The arrows slide the container 210 units per step. Clicking a button highlights it
 * and shows its entry's title and description. If the button is the next level, a purchase dialog
 * opens, and on completion refreshOther is called with "2".
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

/// <summary>
/// 課金コイン獲得数Up/植物栽培数Up/お店売値アップ
/// </summary>
public class OtherItem : MonoBehaviour
{
    public List<GameObject> iconList;  //0,1,2
    public Text nameField;
    public Text descriptionField;

    public Transform container;
    public OtherItemButton instantiator;

    private List<ShopOtherJson.ShopOtherData> itemDataList;
    private List<OtherItemButton> otherItemButtonList;
    //刷新
    public UnityAction<string> refreshOther;

    public GameObject arrowLeft;
    public GameObject arrowRight;
    private int currentIndex = 0;
    private int totalLength;
    // 初始显示四个.
    private const int DEFAULT_LENGTH = 4;
    private const int DEFAULT_DISTANCE = 210;
    // 滑动时间
    private const float DURATION = 0.25f;
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="itemDataList"></param>
    /// <param name="currentLv"></param>
    public void Init(List<ShopOtherJson.ShopOtherData> itemDataList, int currentLv, int id)
    {
        this.itemDataList = itemDataList;
        // This only activates the chosen icon; the other icons keep their current state.
        iconList[id].SetActive(true);
        totalLength = itemDataList.Count;
        otherItemButtonList = new List<OtherItemButton>();
        for (int i = 0; i < totalLength; i++)
        {
            var data = itemDataList[i];
            var clone = Instantiate(instantiator);
            // Each button receives the current level, the category id as its type, and its own
            // list index, which it later returns as id to ButtonHandler.
            clone.SetData(itemDataList[i], currentLv, id, i);
            clone.transform.SetParent(container);
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.buttonClick = ButtonHandler;
            otherItemButtonList.Add(clone);
            clone.gameObject.SetActive(true);
        }
        CheckArrow();
        // The texts start at the entry for the current level. For example, currentLv 3 shows entry
        // index 2.
        SwitchText(currentLv - 1);
    }

    private void CheckArrow()
    {
        // The right arrow shows while more entries lie past the visible four. With 6 entries, for
        // example, the last start index is 2, so the arrow shows at index 0 and index 1.
        arrowRight.SetActive(currentIndex < (totalLength - DEFAULT_LENGTH));
        arrowLeft.SetActive(currentIndex > 0);
    }

    public void ButtonHandler(int id, int shopOtherDataID, bool isUnlockable)
    {
        //開放可能ボタンが選ばれた場合
        SwitchButtonStatus(id);
        // The button's index selects both the highlighted border and the displayed texts, so they
        // always refer to the same entry.
        SwitchText(id);

        if (isUnlockable)
        {
            var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<OpenPurechaseDialog>();
            dialog.Purechase(shopOtherDataID, CompleteHandler);
        }
    }

    private void CompleteHandler()
    {
        if (refreshOther != null)
        {
            refreshOther.Invoke("2");
        }
    }

    /// <summary>
    /// ボタンステータス切り替え
    /// </summary>
    private void SwitchButtonStatus(int id)
    {
        var length = otherItemButtonList.Count;
        for (int i = 0; i < length; i++)
        {
            var otherItemButton = otherItemButtonList[i];
            otherItemButton.border.SetActive(i == id);
        }
    }

    /// <summary>
    /// テキスト切り替え
    /// </summary>
    /// <param name="id"></param>
    private void SwitchText(int id)
    {
        nameField.text = itemDataList[id].base_title;
        descriptionField.text = itemDataList[id].base_description;
    }
    
    public void MoveLeft()
    {
        currentIndex--;
        CheckIndex();
        CheckArrow();
        Move();
    }

    private void Move()
    {
        SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
        // The container's x becomes -currentIndex × 210, tweened over 0.25 s. For example, index 2
        // moves it to -420.
        container.DOLocalMoveX(-currentIndex * DEFAULT_DISTANCE, DURATION);
    }

    public void MoveRight()
    {
        currentIndex++;
        CheckIndex();
        CheckArrow();
        Move();
    }

    private void CheckIndex()
    {
        // The index is clamped to the range from 0 to totalLength - 4. With 6 entries, for
        // example, a step right from 2 stays at 2.
        if (currentIndex < 0)
        {
            currentIndex = 0;
        }
        if (currentIndex > totalLength - DEFAULT_LENGTH)
        {
            currentIndex = totalLength - DEFAULT_LENGTH;
        }
    }
}

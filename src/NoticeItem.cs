/*
 * One notice row. SetData keeps the notice, shows its title, moves the row under container at
 * local zero with unit scale, and activates it. A click opens a BigTextDialog with the notice's
 * title and description.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;

public class NoticeItem : MonoBehaviour {

    public Text nameField;
    [HideInInspector]
    public InformationData informationData;

    public Transform container;

    public void SetData(InformationData data)
    {
        informationData = data;
        nameField.text = data.title;
        this.transform.SetParent(container);
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.gameObject.SetActive(true);
    }

    public void ClickHandler()
    {
        var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<BigTextDialog>();
        dialog.ShowOtherText(informationData.title, informationData.description);
    }
}

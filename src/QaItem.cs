/*
 * One help row. SetData keeps the entry, shows its menu name, moves the row under container at
 * local zero with unit scale, and activates it. A click opens a BigTextDialog with the entry's
 * menu name and description.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;

public class QaItem : MonoBehaviour {

    public Text nameField;
    [HideInInspector]
    public HelpJson.HelpData helpData;

    public Transform container;

    public void SetData(HelpJson.HelpData data)
    {
        helpData = data;
        nameField.text = data.menu_name;
        this.transform.SetParent(container);
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.gameObject.SetActive(true);
    }

	public void ClickHandler()
	{
		var dialog=SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<BigTextDialog>();
		dialog.ShowHelpText(helpData.menu_name,helpData.description);
	}
}

/*
 * Forwards a toggle's switch to on, with this GameObject's name, to unityAction. Switching off is
 * ignored, and changes made before Start are not forwarded, because Start adds the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopToggle : MonoBehaviour {

    public Toggle toggle;

    public UnityEngine.Events.UnityAction<string> unityAction;

    void Start ()
    {
        toggle.onValueChanged.AddListener(ToggleHandler);
    }

	public void ToggleHandler(bool isOn)
    {
        if (isOn && unityAction != null)
        {
            unityAction.Invoke(gameObject.name);
        } 
    }
}

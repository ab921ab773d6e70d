/*
 * Mirrors the push setting on a toggle. On enable it loads the stored value and shows the matching
 * on or off image. Each change swaps the images, plays a tap sound and saves the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushToggle : MonoBehaviour {
    public Toggle toggle;
    public Image on, off;

    void OnEnable() {
        toggle.isOn = PushToggleManager.GetInstance ().GetValue ();
        SetToggle ();
    }

    void Start () {
        toggle.onValueChanged.AddListener (OnValueChangedHandler);
	}

    public void OnValueChangedHandler(bool isSelected) {

        SetToggle();
        FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_002.ToString());
        PushToggleManager.GetInstance ().SetValue (toggle.isOn);
    }

    void SetToggle() {
        if (toggle.isOn) {
            on.enabled = true;
            off.enabled = false;
        } else {
            on.enabled = false;
            off.enabled = true;
        }
    }
}

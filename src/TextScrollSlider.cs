/*
 * Slider that shows its rounded value in a popup label only while it is pressed and its panel is
 * zoomed, clamping to a given minimum, and reports the rounded value.
 */
using UnityEngine;

public class TextScrollSlider : TextSlider,IGetValueable
{
    private bool isDown = false;
    [HideInInspector]
    public bool isZoom = false;

    public override void SetValue(int value)
    {
        // Setting the value from code hides the popup before the base class writes the text and
        // the slider value.
        textField.transform.parent.gameObject.SetActive(false);
        base.SetValue(value);
    }

    public void Stauts(bool isDown)
    {
        // Press state is stored here; ShowValue shows the label only while it is true.
        this.isDown = isDown;
    }

    public void ShowValue(int min)
    {
        if (isDown && isZoom) {
            // For example, with min 3 and the slider at 1.4, the slider snaps to 3 and the label
            // shows "3".
            if (slider.value <= min) {
                slider.value = min;
            }
            textField.text = Mathf.Round(slider.value).ToString();
            textField.transform.parent.gameObject.SetActive(true);
        }
    }

    public void HideValue()
    {
        textField.transform.parent.gameObject.SetActive(false);
    }

    public int GetValue()
    {
        // Mathf.Round rounds halves to the nearest even number, so a value of 2.5 reports 2.
        return (int)Mathf.Round(slider.value);
    }
}

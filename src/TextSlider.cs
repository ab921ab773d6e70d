/*
 * Pairs a slider with a text label; SetValue writes the same integer to both.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSlider : MonoBehaviour
{
    public Slider slider;
    public Text textField;

    public virtual void SetValue(int value)
    {
        textField.text = value.ToString();
        slider.value = value;
    }
}

/*
 * Pairs a toggle with a text object that ShowValue and HideValue switch on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextToggle : MonoBehaviour
{
    public Toggle toggle;
    public GameObject text;

    public void ShowValue()
    {
        text.SetActive(true);
    }

    public void HideValue()
    {    
        text.SetActive(false);
    }
}

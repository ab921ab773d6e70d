/*
 * Two public methods show or hide the assigned sliderObj game object.
 */
using UnityEngine;
using FenteLio;
using DG.Tweening;

public class NaedokoSlider : MonoBehaviour {
    public GameObject sliderObj;
    public void ShowNumberGo() {
        sliderObj.SetActive(true);
    }
    public void HideNumberGo() {
        sliderObj.SetActive(false);
    }
}

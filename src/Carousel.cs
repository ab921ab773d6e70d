/*
 * Declares a component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using common.mypage.mypage;
using DG.Tweening;

public class Carousel : MonoBehaviour {
}

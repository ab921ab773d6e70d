/*
 * Fades the content group out when the menu button reports isLeft and back in otherwise; on
 * destroy it clears every subscriber of the button's callback, not only its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MyPageContent : MonoBehaviour
{
    public MenuButton menuButton;
    public CanvasGroup canvasGroup;
    public float interval = 0.25f;

    void Start()
    {
        menuButton.unityAction += (isLeft) =>
        {
            canvasGroup.DOFade(isLeft ? 0 : 1, interval);
        };
    }

    void OnDestroy()
    {
        menuButton.unityAction = null;
    }
}

/*
 * Toggles a footer by sliding it and fading its container over 0.25 seconds, and moves the share
 * button the opposite way. Close fires closeComplete once, after its slide finishes, and then
 * clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenteLio;

public class ScrollButton : MonoBehaviour
{
    public RectTransform footer;
    private bool isShow = false;
    private const float INTERVAL = 0.25f;
    public ShareButton shareButton;
    public UnityAction closeComplete;
    public CanvasGroup container;

    public void ScrollHandler()
    {
        if (!isShow) {
            Open();
            MyPage.GetInstance().PlaySEVoice(SESound.SE_009.ToString());
        }
        else {
            Close();
        }

        // isShow has already flipped here, so the share button hides when the footer opens and
        // shows when it closes.
        shareButton.Display(!isShow);
    }

    public void Close()
    {
        // Only the closing slide carries the completion callback; the fade has none.
        footer.DOAnchorPosX(740, INTERVAL).OnComplete(CloseCompleteHandler);
        container.DOFade(0, INTERVAL);
        isShow = false;
    }

    public void Open()
    {
        footer.DOAnchorPosX(0, INTERVAL);
        container.DOFade(1, INTERVAL);
        isShow = true;
    }

    private void CloseCompleteHandler()
    {
        if (closeComplete != null) {
            closeComplete();
            // Clearing the callback makes each assigned closeComplete run once only.
            closeComplete = null;
        }
    }
}

/*
 * Floating "+amount" label that rises and fades out, then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using DG.Tweening;

public class CoinText : MonoBehaviour {
    public RectTransform rectTransform;
    public Text text;
    const int DURATION = 1;
    const int DISTANCE = 200;

    public void ShowText (Vector2 position, string str) {
        text.text = "+" + str;
        rectTransform.localPosition = Vector3.zero;
        rectTransform.localScale = Vector3.one;
        rectTransform.anchoredPosition = position;

        // Example: placed at y 50, it moves to y 250 over one second while the text fades, and the
        // fade's completion removes the label, so each instance shows once.
        rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y + DISTANCE, DURATION);
        text.DOFade(0, DURATION).OnComplete(CompleteHandler);
        gameObject.SetActive(true);
    }
	
    private void CompleteHandler () {
        Destroy(gameObject);
    }
}

/*
 * Animates one notice banner. Init places it at x 600 and the given y, sets its text from the
 * message id, and slides it to x 0 in half a second. It then holds for five seconds, slides back
 * out, calls playComplete and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using DG.Tweening;
using UnityEngine.Events;

public class NoticeAchievementItem : MonoBehaviour
{
    public UnityAction playComplete;
    public Text textField;
    private int Type { get; set; }
    private const float Duration = 0.5f;
    private const int MoveInPos = 0;
    private const int MoveOutPos = 600;
    private const int Delay = 5;
    public RectTransform rectTransform;
    public MessageData CurrentMessageData { get; set; }

    public void Init(MessageData messageData, int ypos)
    {
        rectTransform.anchoredPosition = new Vector2(MoveOutPos, ypos);
        CurrentMessageData = messageData;
        Type = messageData.msgId;
        SetText();
        MoveIn();
    }

    void SetText()
    {
        // Message id 2 gets one text; every other id gets the second text.
        if(Type == 2)
        {
            textField.text = "新しいアチーブメントを達成したよ！";
        }
        else
        {
            textField.text = "新しいメモリアルを獲得したよ！";
        }
    }

    void MoveIn()
    {
        rectTransform.DOAnchorPosX(MoveInPos, Duration).OnComplete(MoveInCompleteHandler);
    }

    void MoveInCompleteHandler()
    {
        MoveOut();
    }

    void MoveOut()
    {
        // SetDelay makes the five-second hold happen before the slide-out starts.
        rectTransform.DOAnchorPosX(MoveOutPos, Duration).OnComplete(MoveOutCompleteHandler).SetDelay(Delay);
    }

    void MoveOutCompleteHandler()
    {
        CompleteHandler();
    }

    void CompleteHandler()
    {
        if (playComplete != null)
        {
            playComplete();
        }
        Destroy(gameObject);
    }
}

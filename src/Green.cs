/*
 * Gauge segment whose white overlay shows only when id is below num (id 2 of num 3 shows it);
 * PlayReduced drains the overlay from full to empty in one second, then calls playComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class Green : MonoBehaviour {
    public Image white;
    const float DURATION = 1.0f;
    public UnityAction playComplete;

    public void SetColor(int id, int num) {
        white.fillAmount = 1;
        white.gameObject.SetActive(id < num);
    }

    public void PlayReduced() {
        white.fillAmount = 1;
        white.DOFillAmount(0, DURATION)
            .OnComplete(PlayCompleteHandler);
    }

    private void PlayCompleteHandler() {
        if(playComplete != null) {
            playComplete();
        }
    }
}

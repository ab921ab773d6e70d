/*
 * Day-cycle dial. It rotates a transform 30 degrees per step of the player's rear_num modulo 12,
 * shows the sun or moon by quarter, and passes the quarter to the background callbacks. Show snaps
 * the dial immediately. PlayValue tweens a value over one second, which Update copies into the
 * rotation each frame, and then calls playTimeBaseComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

public class TimeBase : MonoBehaviour
{
    public Text day;
    public Transform timeTrans;
    private const int piece = 12;
    public UnityAction<int, bool> changeBg;
    public UnityAction<int, bool> changeBgTips;
    public GameObject sun;
    public GameObject moon;
    /// <summary>
    /// Static step from 1 to 12 set by the last SetAngle; it is -1 until the first call.
    /// </summary>
    public static int CurrentRear = -1;

    public void Show(PlanterInfo planterInfo)
    {
        // Read before SetAngle updates CurrentRear, so isDay is false only on the first Show.
        bool isDay = (CurrentRear == -1) ? false : true;
        timeTrans.eulerAngles = new Vector3(0, 0, SetAngle(planterInfo));
        // Steps 1–2 give 0, 3–5 give 1, 6–8 give 2 and 9–11 give 3. Step 12 gives 4, which wraps
        // to 0. The sun shows for indices 0 and 1.
        int iconIndex = CurrentRear / 3;
        if (iconIndex >= 4) {
            iconIndex = 0;
        }
        ShowIcon(iconIndex < 2);
        if (changeBg != null) {
            changeBg(iconIndex, isDay);
        }

        if (changeBgTips != null) {
            changeBgTips(iconIndex, isDay);
        }
    }

    private float SetAngle(PlanterInfo planterInfo)
    {
        PlayerInfo playerInfo = Model.GetInstance.UPDATE_INFO.player_info;
        day.text = playerInfo.rear_days.ToString();
        angleUnit = 30f;
        // For example, rear_num 5 gives an angle of 360-150=210. rear_num 24 gives 0, which maps
        // to 12 and an angle of 0.
        CurrentRear = playerInfo.rear_num % piece;
        if (CurrentRear == 0) {
            CurrentRear = piece;
        }
        return (360 - Mathf.Abs(- angleUnit * CurrentRear));
    }

    private bool isChanging = false;
    private float changedValue;
    private const int DURATION = 1;
    private float angleUnit;

    public void PlayValue(PlanterInfo planterInfo)
    {
        changedValue = timeTrans.eulerAngles.z;
        // An angle under half a step becomes 360, so moving from 0 to 330 turns back 30 degrees
        // instead of forward 330. This needs angleUnit from an earlier SetAngle; while it is still
        // 0 the check never passes.
        if (changedValue < angleUnit / 2) {
            changedValue = 360;
        }

        float value = SetAngle(planterInfo);
        DOTween.To(() => changedValue, x =>
        {
            changedValue = x;
        }, value, DURATION).SetEase(Ease.Linear).OnComplete(()=> {
            isChanging = false;
            if (playTimeBaseComplete != null) {
                playTimeBaseComplete();
            }
        });
        // Update drives the rotation from changedValue until the tween's OnComplete clears this
        // flag.
        isChanging = true;
    }

    public UnityAction playTimeBaseComplete;

    private void Update()
    {
        if (isChanging) {
            SetAngles(changedValue);
        }
    }

    private void SetAngles(float value)
    {
        timeTrans.eulerAngles = new Vector3(0, 0, value);
    }

    private void ShowIcon(bool isSun)
    {
        sun.SetActive(isSun);
        moon.SetActive(!isSun);
    }
}

/*
 * Alternating timer. Init records both durations and starts the wait before the worm appears. When
 * that wait ends, setWorm shows the worm and the visible period starts; its end hides the worm and
 * restarts the first wait, looping indefinitely.
 */
using UnityEngine;
using UnityEngine.Events;

public class WormManager : MonoBehaviour
{
    public UnityAction<GameObject,bool> setWorm;
    public TimerManager _timerManager;
    private int _showInterval;
    private int _hideInterval;
    public GameObject worm;

    public void Init(int hide,int show)
    {
        // _showInterval is the wait before the worm appears, and _hideInterval is how long it then
        // stays visible.
        _showInterval = show;
        _hideInterval = hide;
        Show();
    }


    private void Show()
    {
        InitTime(_showInterval, ShowTimerHandler);
    }

    private void Hide()
    {
        InitTime(_hideInterval, HideTimerHandler);
    }

    private void InitTime(int time, UnityAction timerHandler)
    {
        // Dispose stops the timer and zeroes the elapsed time, so every wait starts from zero.
        _timerManager.Dispose();
        _timerManager.Init(time);
        _timerManager.OK = timerHandler;
        _timerManager.StartTime();
    }

    private void ShowTimerHandler()
    {
        if (setWorm != null) {
            setWorm(worm, true);
        }
        Hide();
    }

    private void HideTimerHandler()
    {
        if (setWorm != null) {
            setWorm(worm, false);
        }
        Show();
    }
    
    /// <summary>
    /// Restarts the wait before the worm appears from zero. It does not call setWorm, so the caller
    /// hides the worm itself.
    /// </summary>
    public void ShowImmediately()
    {
        Show();
    }
}

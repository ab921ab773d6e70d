/*
 * Turns press-down and press-up events into a long press: success fires interval seconds after
 * press-down, but only if the button was not released in that time.
 */
using UnityEngine;
using UnityEngine.Events;

public class LongPress : MonoBehaviour
{
    public int interval = 1;
    public UnityAction success;

    private bool isUp;
    public bool isSuccess;
    
    public void PressDownHandler()
    {
        isSuccess = false;

        isUp = false;
        // Restarting the timer means only the latest press gets checked.
        CancelInvoke("CountTime");
        Invoke("CountTime", interval);
    }

    public void PressUpHandler()
    {
        isUp = true;
    }

    void CountTime()
    {
        if (!isUp && success != null)
        {
            isSuccess = true;
            success.Invoke();
        }
    }
}

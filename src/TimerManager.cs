/*
 * Frame-based timer. While playing it adds deltaTime, and when the total reaches TotalTime it
 * resets itself and invokes OK once. Init sets only the length, and StartTime begins counting.
 */
using UnityEngine;
using UnityEngine.Events;
using FenteLio;

public class TimerManager : MonoBehaviour
{
    public float CurrentTime { get; set; }

    public bool IsPlaying { get; set; }

    public int TotalTime { get; set; }

    public UnityAction OK { get; set; }

    public void Init(int totalTime)
    {
        // Init does not clear CurrentTime, so callers call Dispose first to start from zero.
        TotalTime = totalTime;
    }

    public void StartTime()
    {
        IsPlaying = true;
    }

    void Update()
    {
        if (IsPlaying) {
            CurrentTime += Time.deltaTime;
            if (CurrentTime >= TotalTime) {
                // Reset happens before OK so that the handler can Init and start a new round, as
                // WormManager does.
                Dispose();
                if (OK != null) {
                    OK();
                }
            }
        }
    }

    public void Dispose()
    {
        IsPlaying = false;
        CurrentTime = 0;
    }

}

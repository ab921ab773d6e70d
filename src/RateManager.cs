/*
 * Lazily created singleton that turns a comma-separated list of weights into cumulative
 * probabilities, then maps a number in 0..1 to the first bucket that covers it. SetRate must run
 * before GetRate, because GetRate reads RateArr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RateManager
{
    private static RateManager _RATEMANAGER;
    public List<float> RateArr { get; set; }

    public List<float[]> RangeArr { get; set; }

    private List<int> NumArr { get; set; }

    public static RateManager GetInstance()
    {
        if (_RATEMANAGER == null) {
            _RATEMANAGER = new RateManager();
        }
        return _RATEMANAGER;
    }

    public void SetRate(string rate)
    {
        string[] arr = rate.Split(',');
        NumArr = new List<int>();
        float sum = 0;
        foreach (string data in arr) {
            int number;
            // TryParse sets number to 0 on failure, so an unreadable entry counts as a weight of
            // 0.
            int.TryParse(data, out number);
            sum += number;
            NumArr.Add(number);
        }
        
        RateArr = new List<float>();
        int numArrCount = NumArr.Count;
        for (int i = 0; i < numArrCount; i++) {
            // Each entry is the running total of weight divided by sum; for example, "1,1,2" gives
            // 0.25, 0.5 and 1.0.
            RateArr.Add((RateArr.Count == 0 ? 0 : RateArr[i - 1]) + NumArr[i] / sum);
        }
    }

    public int GetRate(float number)
    {
        int rateArrCount = RateArr.Count;
        for (int i = 0; i < rateArrCount; i++) {
            if (number <= RateArr[i]) {
                return i;
            }
        }
        // Fallback for a number above every bound, such as when float rounding leaves the last
        // total just under 1.
        return rateArrCount-1;
    }
}

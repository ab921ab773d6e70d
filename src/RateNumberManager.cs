/*
 * Draws a uniform random value and returns the 1-based bucket index from the shared RateManager.
 */
using UnityEngine;

public class RateNumberManager
{
    public int GetNumber()
    {
        float number = Random.Range(0, 1.0f);
        int level =  RateManager.GetInstance().GetRate(number);
        return (level + 1);
    }

}

/*
 * A LoadingMediator subclass with an empty OnEnable; OnDisable reads the AdUnlock preference but
 * does nothing with it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LongLoadingMediator : LoadingMediator
{
    public LongLoadingMediator()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        if (PlayerPrefs.GetInt("AdUnlock", 0) == 1)
        {
        }
    }
}

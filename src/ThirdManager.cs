/*
 * Singleton MonoBehaviour that holds the ad provider. Ins creates a GameObject on first access,
 * and Awake keeps it across scene loads. Init must run before the static ShowAds, because ShowAds
 * reads instance.maioAds directly.
 */
using System;
using UnityEngine;

public class ThirdManager : MonoBehaviour
{

	private static ThirdManager instance;
	private Third.Ads.IAds maioAds;

	public static ThirdManager Ins
	{
		get
		{
			if (instance != null)
                return instance;

            var go = new GameObject("ThirdManager");
            go.SetActive(true);
            instance = go.AddComponent<ThirdManager>();
            return instance;
		}
	}

	void Awake()
	{
		// Awake also sets instance, so a ThirdManager placed in a scene becomes the singleton
		// without going through Ins.
		this.name = "thirdManager";
        DontDestroyOnLoad(gameObject);
        instance = this;
	}

	public void Init()
	{
        maioAds = new Third.Ads.AdsMaioImpl();
        maioAds.Init((obj) => { });

        gameObject.AddComponent<GrowthPushManager>();
	}

	public static void ShowAds(int adsTag, Action<Third.Ads.AdsResult> callback)
	{
        instance.maioAds.Show(adsTag, callback);
	}
}

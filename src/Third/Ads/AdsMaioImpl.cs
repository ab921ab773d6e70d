/*
 * Adapts the maio ad SDK to IAds. Init starts the SDK, and status changes when the SDK's
 * OnInitialized event fires. Show reports UnInited, Fail or NoStock through the callback before
 * initialization, for an adsTag outside zoneIDs, or when the zone has no ad to show. Otherwise it
 * shows that zone's ad. The outcome arrives later through the SDK events handled by OnFail and
 * OnSuccess, which answer through currentCallback, a single field shared across calls.
 */
using System;
using UnityEngine;

namespace Third.Ads
{
	public class AdsMaioImpl : IAds
	{
        private static String mediaID = "YOUR_MAIO_MEDIA_ID";
        private static String[] zoneIDs = new string[]{
            "YOUR_MAIO_ZONE_ID"
        };

        /// <summary>
        /// Becomes Inited only when OnInitialized fires, so Show keeps reporting UnInited after
        /// Init is called until the SDK has finished starting.
        /// </summary>
        private AdsStatus status = AdsStatus.UnInited;

        private Action<AdsResult> currentCallback;

        private bool hasInited
        {
            get
            {
                return status != AdsStatus.UnInited;
            }
        }

        public AdsStatus Status
        {
            get
            {
                return status;
            }
        }

        public void Init(Action<AdsResult> callback = null)
        {
            if (hasInited)
            {
                return;
            }

            // Status changes, and the caller hears of it, when the SDK reports that initialization
            // finished.
            Maio.OnInitialized += () =>
            {
                status = AdsStatus.Inited;
                if (callback != null)
                {
                    callback(AdsResult.Success);
                }
            };

            Maio.Start(mediaID);
        }

        public void Show(int adsTag = 0, Action<AdsResult> callback = null)
        {
            // Assigned before any check, so every Show call, even one that is rejected, replaces
            // the callback that a pending show would answer.
            currentCallback = callback;

            if (!hasInited)
            {
                if (callback != null)
                {
                    callback(AdsResult.UnInited);
                }
                return;
            }

            // adsTag indexes zoneIDs, and with the one zone listed only 0 passes. A tag of 1 or -1
            // reports Fail without calling the SDK.
            if (adsTag < 0 || zoneIDs.Length <= adsTag)
            {
                if(callback != null)
                {
                    callback(AdsResult.Fail);
                }
                return;
            }

            if (Maio.CanShow(zoneIDs[adsTag]) == false)
            {
                if (callback != null)
                {
                    callback(AdsResult.NoStock);
                }
                return;
            }

            // Handlers are attached once per show (an earlier unfinished show's are detached first)
            // and detached by whichever of OnFail or OnSuccess fires.
            Maio.OnFailed -= this.OnFail;
            Maio.OnFinishedAd -= this.OnSuccess;
            Maio.OnFailed += this.OnFail;
            Maio.OnFinishedAd += this.OnSuccess;

            Maio.Show(zoneIDs[adsTag]);
        }

        private void OnFail(string zoneId, Maio.FailReason reason)
        {
            Debug.Log("Maio Ads Show Fail" + reason);

            if (currentCallback != null)
            {
                switch (reason)
                {
                    case Maio.FailReason.AdStockOut:
                        currentCallback(AdsResult.NoStock);
                        break;
                    case Maio.FailReason.DownloadCancelled:
                        currentCallback(AdsResult.Downloading);
                        break;
                    default:
                        currentCallback(AdsResult.Fail);
                        break;
                }
            }

            // Both handlers are removed after one result, so later SDK events reach no callback
            // until the next Show attaches them again.
            Maio.OnFailed -= this.OnFail;
            Maio.OnFinishedAd -= this.OnSuccess;
        }

        /// <summary>
        /// A skipped ad reports Fail, so it earns no reward; playtime is only logged.
        /// </summary>
        private void OnSuccess(string zoneId, int playtime, bool skipped, string rewardParam)
        {
            Debug.Log("Maio Ads Show Success" + playtime);
            if (currentCallback != null)
            {
                currentCallback(skipped ? AdsResult.Fail : AdsResult.Success);
            }

            Maio.OnFinishedAd -= this.OnSuccess;
            Maio.OnFailed -= this.OnFail;
        }
    }
}

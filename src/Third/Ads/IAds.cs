/*
 * Contract for an ad provider: a status, an Init with an optional result callback, and a Show that
 * picks a placement by integer tag and reports an AdsResult.
 */
using System;

namespace Third.Ads
{
    public enum AdsResult
    {
        Success,
        Fail,
        UnInited,
        Downloading,
        NoStock
    }

    public enum AdsStatus
    {
        UnInited,
        Inited,
        Showing
    }

    public interface IAds
    {
        AdsStatus Status { get; }
        void Init(Action<AdsResult> callback = null);
        void Show(int adsTag = 0, Action<AdsResult> callback = null);
    }
}

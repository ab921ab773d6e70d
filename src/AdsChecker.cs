/*
 * Gates a rewarded ad for id 1 or id 2 behind two checks: a remaining daily count in the update
 * info and an interval check. When either fails, it shows a message dialog instead. When both
 * pass, it opens a confirm dialog whose callback wires the AdsPlayer's complete and fail actions,
 * stops sound and starts playback. Sound resumes on either outcome, and the caller's callback runs
 * only on success. Any other id does nothing beyond saving the volumes.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using UnityEngine.Events;

public class AdsChecker : MonoBehaviour {

    public AdsPlayer adsPlayer;
    /// <summary>
    /// Captured at the start of every Check, including calls that end in a dialog rather than an
    /// ad.
    /// </summary>
    public float mPreBGMVolume, mPreSEVolume, mPreVOICEVolume;

    //type: 1, 体力回復。 type:2, ベット
    public void Check(int id, UnityAction callback) {
        
        // Volumes are saved before the ad; the sound is stopped, not muted, so they stay as they are.
        mPreBGMVolume = VolumeManager.GetInstance().GetValue(VolumeType.BGM);
        mPreSEVolume = VolumeManager.GetInstance().GetValue(VolumeType.SE);
        mPreVOICEVolume = VolumeManager.GetInstance().GetValue(VolumeType.VOICE);

        // Id 1 uses the mypage bonus count and interval slot 1; id 2 uses the seedbed count and
        // slot 2. The same number goes to Play, which picks the reward from it.
        if (id == 1) {
            if (Model.GetInstance.UPDATE_INFO.ad_bonus_num.mypage > 0) {
                if (TimeUtil.CheckAdInterval(1)) {
                    MyPage.GetInstance().ShowDialog<AdvertDialog>().ShowMypageTopAdvert(() => {
                        // The shared player's actions are reassigned on each play, so only the
                        // latest caller's callback is kept.
                        adsPlayer.playComplete = () => { ResetSound(); if (callback != null) callback(); };
                        adsPlayer.playFail = ResetSound;

                        // Sound stops before Play, whose failure can come back at once and restore it.
                        SetSound();
                        adsPlayer.Play(1);
                    });
                } else {
                    // The left time from TimeUtil is shown in the message as a count of minutes.
                    GameInitialization.GetInstance().commonDialog.ShowMessage("ココ", string.Format("ココの栄養回復は現在使用できません。\n<color=#FF5E5E>次に使用できるのは{0}分後です。</color>", TimeUtil.GetAdLeftTime(1)), false, true);
                }
            } else {
                GameInitialization.GetInstance().commonDialog.ShowMessage("ココ", "再生上限に達したため、本日は使用できません。\n<color=#FF5E5E>明日になるとまた使用できます。</color>", false, true);
            }
        } else if (id == 2) {
            if (Model.GetInstance.UPDATE_INFO.ad_bonus_num.seedbed > 0) {
                if (TimeUtil.CheckAdInterval(2)) {
                    MyPage.GetInstance().ShowDialog<AdvertDialog>().ShowNaedokoAdvert(() => {
                        adsPlayer.playComplete = () => { ResetSound(); if (callback != null) callback(); };
                        adsPlayer.playFail = ResetSound;

                        SetSound();
                        adsPlayer.Play(2);
                    });
                } else {
                    GameInitialization.GetInstance().commonDialog.ShowMessage("ココ湯シャワー", string.Format("ココ湯シャワーは現在使用できません。\n<color=#FF5E5E>次に使用できるのは{0}分後です。</color>", TimeUtil.GetAdLeftTime(2)), false, true);
                }
            } else {
                GameInitialization.GetInstance().commonDialog.ShowMessage("ココ湯シャワー", "再生上限に達したため、本日は使用できません。\n<color=#FF5E5E>明日になるとまた使用できます。</color>", false, true);
            }
        }  
            
    }

    void SetSound() {
        SoundManager.GetInstance().StopBeforeAD();
    }

    void ResetSound() {
        SoundManager.GetInstance().ResumeAfterAD();
    }
}

/*
 * Shows up to seven action points as a row of Green items, with a countdown to the next point.
 * SetApWithServerData and resume from pause rebuild the points from the stored ap plus one point
 * per elapsed interval since last_use_ap_at. Update then ticks the countdown once a second and
 * adds a point when it reaches zero. The interval is the planter level's minutes times sixty.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteLio;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class Ap : MonoBehaviour {
    public List<Green> greenList;

    public Text time;
    int recovery_per_time;
    public const int MAX_RECOVERY = 7;
    /// <summary>
    /// Static, so every Ap instance and GetApRemainSeconds share the countdown and the point count.
    /// </summary>
    static int currentRemainSeconds;
    public static int currentRecovery;
    static int oldRecovery;
    float currentTime;

    //前一次回复ap的时间
    int lastUseApTimeStamp;
    //当前时间
    int currentTimeStamp;
    //计算apUseTimeStamp和currentTimeStamp之差，每过n个60，回复一个体力。
    const int SECONDS = 60;

    public UnityAction apAnimComplete;

    /// <summary>
    /// Returning from pause rebuilds the points and countdown from server time.
    /// </summary>
    void OnApplicationPause(bool isPause) {
        if (!isPause && Model.GetInstance != null) {
            GetRemainSeconds();
        }
    }

    //每回复1体力时间
    static int GetActualSeconds() {
        return SECONDS * GetRecoveryMinutes();
    }

    //以分为单位的每次回复时间
    static int GetRecoveryMinutes() {

        if (Model.GetInstance != null) {
            // Level 1 gives 20 minutes, 1200 seconds per point; level 4 gives 10 minutes, 600
            // seconds. Any other level, or no model, uses 20.
            switch (Model.GetInstance.UPDATE_INFO.player_info.planter_lv) {
            case 1://初級プランター1-10
                return 20;
            case 2://中級プランター11-20
                return 18;
            case 3://上級プランター21-30
                return 15;
            case 4://金級プランター31-40
                return 10;
            default:
                return 20;//初級planter
            }
        } else {
            return 20;
        }

    }

    public void SetApWithServerData() {
        GetRemainSeconds();
    }



    void GetRemainSeconds() {
        if (Model.GetInstance == null)
            return;

        recovery_per_time = GetActualSeconds();

        //timestamp 是以秒为单位
        lastUseApTimeStamp = Model.GetInstance.UPDATE_INFO.player_info.last_use_ap_at;
        currentTimeStamp = TimeUtil.GetCurrentServerTimeStamp();

        int timeallApUsed = currentTimeStamp - lastUseApTimeStamp;
        // Integer division counts whole intervals only; 3000 seconds at 1200 per point gives 2, so
        // a stored ap of 2 becomes 4.
        int recovery = timeallApUsed / recovery_per_time;

        oldRecovery = currentRecovery;
        currentRecovery = Model.GetInstance.UPDATE_INFO.player_info.ap + recovery;

        if (currentRecovery >= MAX_RECOVERY) {
            currentRecovery = MAX_RECOVERY;
            SetDefaultTime();
        } else {
            ShowOrHideTime(true);
        }

        // The partial interval sets the countdown: 1200 - 3000 % 1200 = 600 seconds.
        currentRemainSeconds = recovery_per_time - timeallApUsed % recovery_per_time;
        if(currentRemainSeconds <= 0)
            currentRemainSeconds = recovery_per_time;
        // A drop in points since the last rebuild plays the spend animation instead of repainting;
        // without a drop the waiting callback runs at once.
        SetAp(currentRecovery, oldRecovery > currentRecovery);
        if (oldRecovery <= currentRecovery) AnimCompleteHandler();
        oldRecovery = currentRecovery;
        SetRemainTime(currentRemainSeconds);


    }

    void Update() {
        
        if (currentRecovery < MAX_RECOVERY) {
        ShowOrHideTime(true);
            //クラッシュ防止なので、リターン型に入れないほうがいいです
            currentTime += Time.deltaTime;
            // Resetting to zero rather than subtracting one drops the time past one second on each
            // tick.
            if (currentTime > 1) {
                currentTime = 0;

                currentRemainSeconds--;
                // A point gained here is counted locally; server data is reread only by the next
                // rebuild.
                if (currentRemainSeconds <= 0) {
                    currentRecovery ++;
                    SetAp(currentRecovery, false);
                    currentRemainSeconds = recovery_per_time;
                }

                SetRemainTime(currentRemainSeconds);
            }
        } else {
            SetDefaultTime();
        }
    }

    public void ShowOrHideTime(bool isActive){
        time.gameObject.SetActive(isActive);
    }

    public void SetRemainTime(int remainTime) {
        time.text = TimeUtil.TimeToString(remainTime);
    }

    public void SetDefaultTime() {
        time.text = "00:00";
    }

    /// <summary>
    /// The parameter hides the static field. Reduced mode animates only the item at index
    /// currentRecovery, the slot just emptied; a drop from 5 to 4 animates item 4. Otherwise every
    /// item is recolored from its index and the count.
    /// </summary>
    public void SetAp(int currentRecovery, bool isReduced) {
        var count = greenList.Count;
        for (int i = 0; i < count; i++) {
            if (isReduced) {
                if (i == currentRecovery) {
                    //update green ap when anim complete
                    //finally, this anim will cause this callback
                    greenList[i].playComplete = AnimCompleteHandler;
                    greenList[i].PlayReduced();
                }
            } else {
                greenList[i].SetColor(i, currentRecovery);
            }
        }
    }

    /// <summary>
    /// Cleared after running, so each assigned callback fires at most once.
    /// </summary>
    void AnimCompleteHandler() {
        if (apAnimComplete != null) {
            apAnimComplete.Invoke();
            apAnimComplete = null;
        }
    }

    public void ClickHandler() {
        if (currentRecovery != MAX_RECOVERY) {
            ItemUseDialog itemUse = MyPage.GetInstance().ShowDialog<ItemUseDialog>();
            itemUse.ShowPlayRecover(() => {
				MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
            });
        }
    }

    public static int GetApRemainSeconds() {
        // Time to full is the current countdown plus one full interval per further missing point;
        // 4 points with 600 left at 1200 per point give 600 + 2 × 1200 = 3000.
        int seconds = currentRemainSeconds + (MAX_RECOVERY - currentRecovery - 1) * GetActualSeconds();

        return seconds;
    }
}

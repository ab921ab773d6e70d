/*
 * Plays an ad through ThirdManager and, on success, grants a reward chosen by the type given to
 * Play. Type 1 adds a recovery component in mode 2; type 2 adds a seedbed item-use component with
 * id 0 and mode 2. Each component sends its API request. On completion it destroys itself, records
 * the current time in TimeUtil under that type and invokes playComplete. A failed ad shows a retry
 * message and invokes playFail.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.Events;
using Third;
using Third.Ads;

public class AdsPlayer : MonoBehaviour {
    
    private int currentType;
    private PlayerRecoverLogic playerRecoverLogic;
    private SeedBedItemUseLogic seedBedItemUseLogic;

    public UnityAction playComplete;
    public UnityAction playFail;

    public void Play(int type) {
        // Kept in a field because the result arrives later in a callback; a second Play before it
        // returns overwrites the type.
        currentType = type;
        ThirdManager.ShowAds(0, PlayAdsCompleteHandler);
    }

    void PlayAdsCompleteHandler(AdsResult adsResult)
    {
        if (adsResult == AdsResult.Success)
        {
            PlayCompleteHandler();            
        }
        else
        {
            MyPage.GetInstance().ShowDialog<CommonDialog>().ShowMessage("動画広告", "広告を準備中です。しばらくして再度おためしください。", true, false);
            if (playFail != null)
                playFail.Invoke();
        }
    }

    void PlayCompleteHandler() {
        Debug.Log("play ads complete");

        if (currentType == 1) {
            playerRecoverLogic = gameObject.AddComponent<PlayerRecoverLogic>();
            playerRecoverLogic.mode = 2;
            playerRecoverLogic.complete = () => {
                Destroy(playerRecoverLogic);
                TimeUtil.SaveCurrentTime(1);
                if(playComplete != null)
                    playComplete.Invoke();
            };
            playerRecoverLogic.SendAPI();
        } else if (currentType == 2) {
            SeedBedItemUse itemUse = new SeedBedItemUse();
            itemUse.id = 0;//露天風呂
            itemUse.mode = 2;
            seedBedItemUseLogic = gameObject.AddComponent<SeedBedItemUseLogic>();
            seedBedItemUseLogic.data = itemUse;
            seedBedItemUseLogic.complete = () => {
                Destroy(seedBedItemUseLogic);
                TimeUtil.SaveCurrentTime(2);
                if(playComplete != null)
                    playComplete.Invoke();
            };
            seedBedItemUseLogic.SendAPI();
        }
    }
}

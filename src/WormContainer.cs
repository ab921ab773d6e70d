/*
 * Shows two clickable worms on timers for the current planter. On enable it loads the reward
 * weights from helpful_solpro into RateManager and routes both timers' show and hide requests
 * through WormShowOrHide. Clicking a worm hides it, restarts its timer, draws a weighted reward
 * and sends it. On completion a floating coin text appears by that worm and the coin button
 * refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;

public class WormContainer : MonoBehaviour
{
    public Image _worm1;
    public Image _worm2;
    public WormManager wormManager1;
    public WormManager wormManager2;
    public PlayerHelpfulLogic playerHelpfulLogic;
    public CoinButton coinButton;
    public CoinText coinText;

    private void Awake()
    {
        _worm1.gameObject.SetActive(false);
        _worm2.gameObject.SetActive(false);

        if (playerHelpfulLogic == null) {
            playerHelpfulLogic = this.gameObject.AddComponent<PlayerHelpfulLogic>();
        }
    }


    private void OnEnable()
    {
        // Must run before any click, because GetNumber reads these weights.
        RateManager.GetInstance().SetRate(Model.GetInstance.UPDATE_INFO.parameters.helpful_solpro);
        // Start runs after the first OnEnable, so setWorm is already assigned when the timers
        // begin.
        wormManager1.setWorm = WormShowOrHide;
        wormManager2.setWorm = WormShowOrHide;
    }

    private void WormShowOrHide(GameObject go, bool isShow)
    {
        PlanterInfo planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        // Worms stay hidden when target_type is 0 or status is not NORMAL, whatever isShow asks
        // for.
        if (planterInfo.target_type == 0 || planterInfo.status != (int)Status.NORMAL) {
            go.SetActive(false);
            return;
        }

        go.SetActive(isShow);
    }

    private void Start()
    {
        ParameterData parameterData = Model.GetInstance.UPDATE_INFO.parameters;
        wormManager1.Init(parameterData.helpful1_time, parameterData.helpful1_showtime);
        wormManager2.Init(parameterData.helpful2_time, parameterData.helpful2_showtime);
    }

    public void Worm1OnClickHandler()
    {
        _worm1.gameObject.SetActive(false);
        wormManager1.ShowImmediately();
        // For example, with weights "5,3,2" the bounds are 0.5, 0.8 and 1.0, so a draw of 0.6
        // gives index 1 and sends num 2.
        SendAPI(1, new RateNumberManager().GetNumber());
    }

    public void Worm2OnClickHandler()
    {
        _worm2.gameObject.SetActive(false);
        wormManager2.ShowImmediately();
        SendAPI(2, new RateNumberManager().GetNumber());
    }

    private void SendAPI(int mode,int num)
    {

        playerHelpfulLogic.mode = mode;
        playerHelpfulLogic.num = num;
        // The shared logic component holds one mode, num and callback at a time, and each click
        // overwrites them.
        playerHelpfulLogic.complete = () =>
        {
            ShowCoinText(mode, num);
            coinButton.SetData();
        };
        playerHelpfulLogic.SendAPI();
    }

    private void ShowCoinText(int mode, int num)
    {
        Vector2 tWorm = _worm1.GetComponent<RectTransform>().anchoredPosition;
        Vector2 gWorm = _worm2.GetComponent<RectTransform>().anchoredPosition;

        Vector2 tWorm_;
        Vector2 gWorm_;

        // Worm 1's text is placed 20 to the right of it and worm 2's text 30 to the left.
        tWorm_ = new Vector2(tWorm.x + 20, tWorm.y);
        gWorm_ = new Vector2(gWorm.x - 30, gWorm.y);

        CoinText coinTextInstance = Instantiate<CoinText>(coinText);
        coinTextInstance.transform.SetParent(this.transform);
        coinTextInstance.ShowText(mode == 1 ? tWorm_ : gWorm_,num.ToString());
    }
}

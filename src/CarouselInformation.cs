/*
 * Drives the info panel under the front carousel planter. Show fills in temperature, water,
 * status, planter level and heart from a PlanterInfo, then decides which action buttons can be
 * used. Favorite flags are a four-entry list of 0/1 ints, stored as JSON in PlayerPrefs and
 * indexed by the carousel slot that CarouselUI reports. The sell and keep buttons open
 * confirmation dialogs. Their callbacks send requests through PlanterSaleLogic or
 * PlanterToDepotLogic and, on completion, rebuild the carousel and refresh the my-page screen.
 * Button states are set in layers, so later checks override earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using System.Collections.Generic;

public class CarouselInformation : MonoBehaviour {

    public Text temperature;
    public Text water;
    public Text status;
    public Text txt_soiltitle;
    public Text soil;
    public Heart heart;

    public Button output;
    public Button keep;
    public Button color;
    public Button btn_favorite;
    public Sprite sprite_favoriteactive;
    public Sprite sprite_favoriteinactive;
    /// <summary>
    /// Per-slot favorite flags, loaded on demand by Awake or Show, whichever needs them first.
    /// </summary>
    Favorite favorites;

    PlanterSaleLogic mPlanterSaleLogic;
    PlanterToDepotLogic mPlanterToDepotLogic;

    void Awake()
    {
        output.onClick.AddListener(OutputHandler);
        keep.onClick.AddListener(KeepHandler);
        color.onClick.AddListener(ColorHandler);
        btn_favorite.onClick.AddListener(FavoriteHandler);
        txt_soiltitle.text = "プランターレベル";

        // Favorites load only while still null, because Show also loads them on demand.
        if (favorites == null)
            InitFavorites();

        // A new PlanterToDepotLogic is added on every Awake, while an existing PlanterSaleLogic on
        // the object is reused and one is added only when absent.
        mPlanterToDepotLogic = gameObject.AddComponent<PlanterToDepotLogic>();

        mPlanterSaleLogic = gameObject.GetComponent<PlanterSaleLogic>();
        if (mPlanterSaleLogic == null)
        {
            mPlanterSaleLogic = gameObject.AddComponent<PlanterSaleLogic>();
        }
    }

    void InitFavorites()
    {
        // On first run, four unfavorited slots (all 0) are seeded and saved, so the read below
        // always finds the key.
        if (!PlayerPrefs.HasKey("favorite"))
        {
            favorites = new Favorite();
            favorites.data = new List<int>();
            favorites.data.Add(0);
            favorites.data.Add(0);
            favorites.data.Add(0);
            favorites.data.Add(0);
            string favoriteToJson = JsonUtility.ToJson(favorites);
            PlayerPrefs.SetString("favorite", favoriteToJson);
            PlayerPrefs.Save();
        }
        // Both paths read back from PlayerPrefs, so favorites always holds the stored JSON form.
        favorites = JsonUtility.FromJson<Favorite>(PlayerPrefs.GetString("favorite"));
    }
    void OnDestroy()
    {
        output.onClick.RemoveListener(OutputHandler);
        keep.onClick.RemoveListener(KeepHandler);
        color.onClick.RemoveListener(ColorHandler);
    }

    void FavoriteHandler()
    {
        // Favoriting is ignored when no planter is shown or the shown planter's status is above 0.
        if (mPlanterInfo == null || mPlanterInfo.status > 0) return;
        // The index is the front carousel's position in CarouselUI.carousels, which matches its
        // planter_list index, and must fall within the four stored flags.
        int index = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanterIndex();
        Favorite(index);
    }

    void Favorite(int index)
    {
        // Toggles the flag: 0 becomes 1 and any other value becomes 0, then the buttons are
        // updated to match.
        if (favorites.data[index] == 0)
        {
            favorites.data[index] = 1;
            Favorite(true);
        }
        else
        {
            favorites.data[index] = 0;
            Favorite(false);
        }

        // Favorite(false) re-enables keep, so planters with target_type below 3 get keep disabled
        // again here, matching Show.
        if (mPlanterInfo != null && mPlanterInfo.target_type < 3)
        {
            keep.GetComponent<Image>().color = Color.grey;
            keep.enabled = false;
        }

        // Each toggle is written to PlayerPrefs immediately.
        string favoriteToJson = JsonUtility.ToJson(favorites);
        PlayerPrefs.SetString("favorite", favoriteToJson);
        PlayerPrefs.Save();
    }

    void Favorite(bool active)
    {
        // A favorite planter cannot be sold or kept, so both buttons are greyed and disabled;
        // unfavoriting restores both.
        if (active)
        {
            btn_favorite.transform.FindChild("btn_icon").GetComponent<Image>().sprite = sprite_favoriteactive;
            output.GetComponent<Image>().color = Color.grey;
            keep.GetComponent<Image>().color = Color.grey;
            output.enabled = false;
            keep.enabled = false;
        }
        else
        {
            btn_favorite.transform.FindChild("btn_icon").GetComponent<Image>().sprite = sprite_favoriteinactive;
            output.GetComponent<Image>().color = Color.white;
            keep.GetComponent<Image>().color = Color.white;
            output.enabled = true;
            keep.enabled = true;
        }
    }

    void OutputHandler()
    {
        // The dialog receives OnSaleConfirm as its confirm callback, so nothing is sent until the
        // player confirms.
        PlantSaleDialog dialog = MyPage.GetInstance().ShowDialog<PlantSaleDialog>();
        PlanterInfo plantInfo = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanter();
        dialog.SetPlant(plantInfo.target_type, plantInfo.target_id, OnSaleConfirm, true, DialogCheckedType.MyPageSale);
    }

    void OnSaleConfirm()
    {
        // The front planter is read again at confirm time, and only planters with target_type
        // above 0 are sold.
        PlanterInfo plantInfo = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanter();
        if (plantInfo != null && plantInfo.target_type > 0)
        {
            PlanterSale planterSale = new PlanterSale();
            planterSale.ids = plantInfo.id.ToString();
            mPlanterSaleLogic.planterSale = planterSale;
            // On success, shows the sale result with the player's basic water value, then rebuilds
            // the carousel items and refreshes the my-page data.
            mPlanterSaleLogic.complete = () =>
            {
                SaleResultDialog tSaleResult = MyPage.GetInstance().ShowDialog<SaleResultDialog>();
                tSaleResult.ShowDialog(Model.GetInstance.API_INFO.player_basicwater, 0);
                
                MyPage.GetInstance().GetPage<CarouselUI>().InitData();
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();

            };
            mPlanterSaleLogic.SendAPI();
        }
    }

    void KeepHandler()
    {
        Debug.Log("keep");
        // A fresh request object is made on each click, so an id from an earlier keep is not
        // carried over.
        mPlanterToDepotLogic.data = new PlanterToDepotData();

        PlanterInfo planter = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanter();
        PlantMoveToDepotDialog dialog = MyPage.GetInstance().ShowDialog<PlantMoveToDepotDialog>();
        // The id and completion handler are set only inside the confirm callback, so the depot
        // request is sent only after confirmation.
        dialog.ToDepot(planter.target_type, planter.target_id,() =>
        {
            mPlanterToDepotLogic.data.id = planter.id;
            mPlanterToDepotLogic.complete = () =>
            {
                MyPage.GetInstance().GetPage<CarouselUI>().InitData();
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();

            };
            mPlanterToDepotLogic.SendAPI();
        });

    }

    void ColorHandler()
    {
        PlanterInfo plant = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanter();
        // Any planter with a non-negative target_type, including an empty bed (0), can open the
        // color dialog.
        if (plant.target_type >= 0)
        {
            ColorChangeDialog dialog = MyPage.GetInstance().ShowDialog<ColorChangeDialog>();
            dialog.SetPlanter(plant);
        }
        Debug.Log("OnBaseClick");
    }

    /// <summary>
    /// Planter last passed to Show; FavoriteHandler and Favorite read it.
    /// </summary>
    PlanterInfo mPlanterInfo;
    public void Show(PlanterInfo planterInfo, int index)
    {
        mPlanterInfo = planterInfo;

            // Both buttons start enabled on every Show; the checks below can only disable them.
            output.GetComponent<Image>().color = Color.white;
            keep.GetComponent<Image>().color = Color.white;
            output.enabled = true;
            keep.enabled = true;

        temperature.text = planterInfo.temperature.ToString();
        water.text = planterInfo.water.ToString();
        // Status values other than 0, 1 or 2 leave the previous label text.
        switch(planterInfo.status)
        {
            case 0:
                status.text = "元気";
                break;
            case 1:
                status.text = "病気中";
                break;
            case 2:
                status.text = "睡眠中";
                break;
        }
        // The level comes from the player's info, not from this planter, so every planter shows
        // the same value.
        soil.text = Model.GetInstance.UPDATE_INFO.player_info.planter_lv.ToString();
        // If no Heart is assigned, one is found among the children, including inactive ones.
        if (heart == null)
            heart = GetComponentInChildren<Heart>(true);

        heart.HeartValue = planterInfo.heart;
        if (favorites == null)
            InitFavorites();
        // Example: index 2 with data [0,0,1,0] shows the active icon and disables sell and keep.
        if (favorites.data[index] == 0)
        {
            Favorite(false);
        }
        else
        {
            Favorite(true);
        }

        // Below target_type 3, keep is disabled even when the planter is not a favorite.
        if (planterInfo != null && planterInfo.target_type < 3)
        {
            keep.GetComponent<Image>().color = Color.grey;
            keep.enabled = false;
        }
        // A non-zero status disables both actions, overriding the favorite state set above.
        if(planterInfo!=null && planterInfo.status >0)
        {
            output.GetComponent<Image>().color = Color.grey;
            keep.GetComponent<Image>().color = Color.grey;
            output.enabled = false;
            keep.enabled = false;
        }
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}

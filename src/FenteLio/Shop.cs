/*
 * Builds a three-tab shop page inside one container. Tab 0 lists products, tab 1 lists exchange
 * offers, and tab 2 shows three entries built from bed level, planter count and planter level.
 * Each tab switch destroys the container's children and rebuilds items from JsonManager data,
 * filtered by the player's model state. Toggle callbacks and each item's refresh callback go
 * through SwitchToggles to Goto, the one place that rebuilds a tab. OnEnable only resets state and
 * selects toggle 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace FenteLio
{
	public class Shop : BasePage
	{
		/// <summary>
		/// -1 matches no tab, so the first Goto always plays the switch sound.
		/// </summary>
		private int mPreType = -1;

		public Text solField;

		public ProductItem productItem;

		public ExchangeItem exchangeItem;

		public OtherItem otherItem;

		public Transform container;

		private List<int> otherDataList;

		public List<ShopToggle> shopToggleList;

		public ShopVisitor shopVisitor;

		/// <summary>
		/// This field is static, so the chosen age range outlives this page instance and later
		/// purchases reuse it.
		/// </summary>
		private static int currentAgeRange;

		public static string DONT_SHOW_AGE_POP = "DONT_SHOW_AGE_POP";

		/// <summary>
		/// While this is true, SwitchToggles ignores callbacks; only Goto sets it back to false.
		/// </summary>
		bool isFromOut;

		public List<Text> tabTextList;

		public List<Image> tabImageList;

		void OnEnable ()
		{
		    // This is set before SetToggle(0) so that the isOn change it causes does not start a
		    // rebuild through SwitchToggles.
		    isFromOut = true;
			Clean();
			this.solField.text = Model.GetInstance.UPDATE_INFO.player.sol.ToString ();

			for (var i = 0; i < shopToggleList.Count; i++) {
				shopToggleList[i].unityAction = SwitchToggles;
			}
			SetToggle(0);

            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
		}

		void SwitchToggles(string toggleName)
		{
		    if (isFromOut) { return; }
			int type;
			// A name that does not parse becomes 0 and opens the product tab.
			int.TryParse(toggleName, out type);
			Goto(type);
		}

		public void Goto (int type)
		{
			Clean();
			this.solField.text = Model.GetInstance.UPDATE_INFO.player.sol.ToString ();

			SetToggle(type);

		    // Example: clicking tab 1 twice plays the sound once, because the second call finds
		    // mPreType already at 1.
		    if (mPreType != type) {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                mPreType = type;
		    }

			switch (type) {
			case 0:
				InitShop ();
				SetColor(tabTextList[0], tabImageList[0]);
				break;
			case 1:
				InitExchange ();
				SetColor(tabTextList[1], tabImageList[1]);
				break;
			case 2:
				InitOther ();
				SetColor(tabTextList[2], tabImageList[2]);
				break;
			}
		    isFromOut = false;
		}

		void SetColor (Text text, Image image)
		{
			foreach (var item in tabTextList) {
				item.color = Color.white;
			}

			foreach (var item in tabImageList) {
				item.color = Color.white;
			}

			// The selected label turns orange and its tab image becomes fully transparent; all the
			// others were reset to white just before.
			text.color = new Color(1, 0.7019608f, 0.23137255f);
			image.color = new Color(1, 1, 1, 0);
		}

		void SetToggle (int type)
		{
			foreach (var toggleData in shopToggleList) {
				// Each toggle's GameObject must be named with its tab index, since int.Parse
				// throws on any other name.
				toggleData.toggle.isOn = type == int.Parse(toggleData.gameObject.name);
			}
		}

		void InitShop ()
		{
			// GetInt returns 0 for a key that was never set, so the age dialog appears until the
			// third option stores 1.
			if (PlayerPrefs.GetInt (DONT_SHOW_AGE_POP) == 0) {
				var e = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<EagDialog>();
				e.ShowEags(Action1Handler, Action2Handler, Action3Handler);
			} else {
				// With the dialog suppressed, purchases use age range 3, the same value the third
				// option picks.
				currentAgeRange = 3;
			}	

			var productDataList = from result
				in SingleMonoBehaviour<JsonManager>.GetInstance().productJson.data
					where result.platform_type == 2
					select result;

			foreach (var productDatum in productDataList) {
				CreateProductItem (productDatum);
			}
		}

		void Action1Handler ()
		{
			currentAgeRange = 1;
		}

		void Action2Handler ()
		{
			currentAgeRange = 2;
		}

		void Action3Handler ()
		{
			currentAgeRange = 3;
			PlayerPrefs.SetInt (DONT_SHOW_AGE_POP, 1);
		}

		void CreateProductItem (ProductJson.ProductData productData)
		{
			var item = Instantiate (productItem);
			item.purchase = PurchaseHandler;
			item.refreshProduct = SwitchToggles;
			item.transform.SetParent (container);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;

			item.Init (productData);
			item.gameObject.SetActive (true);
		}

		void PurchaseHandler (ProductJson.ProductData productData)
		{
			shopVisitor.Buy (productData, currentAgeRange);
		}

		void InitExchange ()
		{
			ShopExchangeJson.ShopExchangeData[] datalist = SingleMonoBehaviour<JsonManager>.GetInstance ().shopExchangeJson.data;

			for (int i = 0; i < datalist.Length; i++) {
				var shopExchangeData = datalist [i];
				if (shopExchangeData.is_kit == 1) {
					if (CheckSuit (shopExchangeData)) {
						// Example: with limit_count 3, a kit is listed at num 0, 1 or 2 and hidden
						// at num 3. A kit with no limit record for its id is also listed.
						var shopLimit = Model.GetInstance.UPDATE_INFO.player_shop_limit.FirstOrDefault (result => result.m_exchange_id == shopExchangeData.id);

						if (shopLimit != null) {
							if (shopLimit.num < shopExchangeData.limit_count) {
								CreateShopItem (shopExchangeData, true);
							}
						} else {
							CreateShopItem (shopExchangeData, true);
						}

					}
				} else {
					if (CheckSuitItem (shopExchangeData)) {
						CreateShopItem (shopExchangeData, false);
					}
				}
			}
		}

		bool CheckSuit (ShopExchangeJson.ShopExchangeData shopExchangeData)
		{
			// kit_items needs at least five '/'-separated fields, and fields 3 and 4 are read as
			// counts. Example: "0/0/0/1/1" requires both achievements, while "0/0/0/0/2" requires
			// only HasWhiteWater.
			var strs = shopExchangeData.kit_items.Split ('/');
			if (int.Parse (strs [3]) > 0 && int.Parse (strs [4]) > 0) {
				return HasBlackWater () && HasWhiteWater ();
			} else if (int.Parse (strs [3]) > 0) {
				return HasBlackWater ();
			} else if (int.Parse (strs [4]) > 0) {
				return HasWhiteWater ();
			}
			return true;
		}

		bool CheckSuitItem (ShopExchangeJson.ShopExchangeData shopExchangeData)
		{
			// Items 4 and 5 use the same achievement gates as kit fields 3 and 4; every other item
			// is always listed.
			if (shopExchangeData.m_item_id == 4) {
				return HasBlackWater ();
			} else if (shopExchangeData.m_item_id == 5) {
				return HasWhiteWater ();
			}

			return true;
		}

		bool HasBlackWater ()
		{
			// Only the presence of an achievement with this mission id is checked, not its state.
			var mission = Model.GetInstance.UPDATE_INFO.achievement_list.FirstOrDefault (x => x.mission_id == 2);
			return mission != null;
		}

		bool HasWhiteWater ()
		{
			var mission = Model.GetInstance.UPDATE_INFO.achievement_list.FirstOrDefault (x => x.mission_id == 1);
			return mission != null;
		}

		void CreateShopItem (ShopExchangeJson.ShopExchangeData shopExchangeData, bool isSuit)
		{
			var item = Instantiate (exchangeItem);
			item.refreshExchange = SwitchToggles;
			item.transform.SetParent (container);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;

			// FirstOrDefault yields null when no item has this id, and that null is passed to
			// Init.
			var itemData = SingleMonoBehaviour<JsonManager>.GetInstance().itemJson.data.FirstOrDefault (result => result.id == shopExchangeData.m_item_id);

			item.Init (shopExchangeData, itemData, isSuit);
			item.gameObject.SetActive (true);
		}

		void InitOther ()
		{
			var playerInfo = Model.GetInstance.UPDATE_INFO.player_info;
			var planterLv = Model.GetInstance.UPDATE_INFO.planter_list.Count;
			// Order matters here: item j gets the j-th value of this list together with the rows
			// whose target_type is j + 1. For example, j = 1 pairs the planter count with
			// target_type 2 rows.
			otherDataList = new List<int> {
				playerInfo.bed_lv, 
				planterLv, 
				playerInfo.planter_lv
			};

			int num = otherDataList.Count;
			for (int j = 0; j < num; j++) {
				var item = Instantiate (otherItem);
				item.refreshOther = SwitchToggles;
				item.transform.SetParent (container);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;

				var shopOtherDatas = from result
					in SingleMonoBehaviour<JsonManager>.GetInstance ().shopOtherJson.data
						where result.target_type == j + 1
						select result;

				List<ShopOtherJson.ShopOtherData> list = shopOtherDatas.ToList ();
				item.Init (list, otherDataList[j], j);
				item.gameObject.SetActive (true);
			}
		}

		void Clean ()
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed while this
			// loop runs. Items created right after this sit beside the old ones until then.
			for (int i = 0; i < container.childCount; i++) {
				Destroy(container.GetChild(i).gameObject);
			}
		}
	}
}

/*
 * Lists the growth history of the player's current planter. InitHistory keeps only entries whose
 * pl_id matches that planter and shows a placeholder message when there are none. Otherwise it
 * fills a pool of item objects, grown from itemPrefab, at 262 units per row in a 1090-unit view.
 * SetData takes each row's text from the rear-text table keyed by target type and id, matched on
 * action and result type, and sets the icons and a title formatted per action type. GetHistoryIcon
 * applies the same filter and returns an icon for the first match.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace FenteLio
{
	public class HistoryDialog : BaseDialog
	{
		public GridLayoutGroup grid;

		public GameObject itemPrefab;
		public List<GameObject> items;

		/// <summary>
		/// 各アクション使用時のアイコン
		/// </summary>
		public Sprite[] icons;
		/// <summary>
		/// 「低」「中」「高」アクション結果の/土壌アイコン
		/// </summary>
		public Sprite[] icon_levels;
		/// <summary>
		/// Indexed by a_value minus one for soil actions, which are a_type 3.
		/// </summary>
		public Sprite[] icon_soils;


		public GameObject scrollObj;
		public ScrollRect scrollRect;
		public void InitHistory ()
		{
			
			// The prefab is kept hidden; SetData activates each copy.
			itemPrefab.SetActive (false);
			txtTitle.text = "育成履歴";
			txtMsg.text = "育成が行われていません。";
			List<PlanterHistoryData> histories = Model.GetInstance.UPDATE_INFO.planter_history_list;
			// CurrentPlantID is used as an index into planter_list, not compared with ids.
			PlanterInfo planterInfo = Model.GetInstance.UPDATE_INFO.planter_list [Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
			List<PlanterHistoryData> planterHistories = new List<PlanterHistoryData> ();

			foreach (var item in histories) {
				if (item.pl_id == planterInfo.id) {
					planterHistories.Add (item);
				}
			}

			foreach (var item in items) {
				item.SetActive (false);
			}
			if (planterHistories.Count == 0) {


				txtMsg.gameObject.SetActive (true);
				transform.FindChild ("ScrollPanel").gameObject.SetActive (false);
			} else {

				transform.FindChild ("ScrollPanel").gameObject.SetActive (true);
				txtMsg.gameObject.SetActive (false);
				int itemCount = items.Count;
				for (int i = 0; i < planterHistories.Count; i++) {
					var data = planterHistories [i];

					// Existing pool items are reused first, and only entries past the pool size
					// create new ones. Pool items past the entry count stay hidden.
					if (itemCount > i) {
						SetData (data, items[i].transform);
					} else {
						var item=GameObject.Instantiate<GameObject> (itemPrefab);

						item.transform.SetParent (grid.transform);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;

						SetData (data, item.transform);
						items.Add (item);
					}
				}


				RectTransform rect = grid.GetComponent<RectTransform> ();
				// Each row is 262 tall, so 5 rows give 1310.
				rect .sizeDelta= new Vector2 (rect.sizeDelta.x, planterHistories.Count * 262);

				grid.CalculateLayoutInputHorizontal ();
				grid.CalculateLayoutInputVertical ();
				grid.SetLayoutHorizontal ();
				grid.SetLayoutVertical ();


				// Up to four rows are centred without scrolling: 3 rows are 786 tall and are
				// placed at (1090-786)/2 = 152. With 5 rows the position is (1090-1310)/2 = -110,
				// and scrolling is turned on.
				if (planterHistories.Count <= 4) {
					rect.anchoredPosition = new Vector2 (0, (1090 - planterHistories.Count * 262) / 2);
					scrollRect.enabled = false;
					scrollObj.SetActive (false);
				} else {
					scrollObj.SetActive (true);
					scrollRect.enabled = true;
					rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x, (1090f - rect.sizeDelta.y) / 2f);
				}
			}
		}

		public Sprite GetHistoryIcon(){
			List<PlanterHistoryData> histories = Model.GetInstance.UPDATE_INFO.planter_history_list;
			List<PlanterHistoryData> planterHistories = new List<PlanterHistoryData> ();
			PlanterInfo planterInfo = Model.GetInstance.UPDATE_INFO.planter_list [Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];

			foreach (var item in histories) {
				if (item.pl_id == planterInfo.id) {
					planterHistories.Add (item);
				}
			}
			if (planterHistories.Count > 0) {
				var data=planterHistories [0];
				int index = 0;
				// The clamp keeps the index inside icons: a_type 1 uses icons[0], and out-of-range
				// values use the first or last icon. Soil actions use icon_soils by a_value
				// instead.
				index = Mathf.Clamp (data.a_type - 1, 0, icons.Length - 1);
				Sprite sp = icons [index];
				if (data.a_type == 3) {
					index = Mathf.Clamp (data.a_value - 1, 0, icon_soils.Length - 1);
					sp = icon_soils [index];
				}
				return sp;
			}
			// With no history for this planter, the third level icon is returned.
			return icon_levels [2];
		}

		void SetData (PlanterHistoryData data, Transform item)
		{
			item.gameObject.SetActive (true);

			var headSprite = SingleMonoBehaviour<MyPage>.GetInstance ().GetHeadIcon ((HeadSpriteType)data.t_type, data.t_id);
			var tImg_head = item.FindChild ("Item/img_headback/img_head").GetComponent<Image> ();
			tImg_head.sprite = headSprite;
			// Hides the head's background image and scales that background object to 95%.
			tImg_head.transform.parent.GetComponent<Image> ().enabled = false;
			tImg_head.transform.parent.localScale = Vector3.one*0.95f;

			Debug.Log ("data.t_type:"+data.t_type);
			List<RearTextJson.RearTextData> rearTextDatas;
			// Looks up by t_type and then by t_id. If either is missing, it falls back to entry
			// [3][1], which must exist.
			if (SingleMonoBehaviour<JsonManager>.GetInstance ().typeIdMapedReartextDic.ContainsKey (data.t_type)
				&& SingleMonoBehaviour<JsonManager>.GetInstance ().typeIdMapedReartextDic [data.t_type].ContainsKey (data.t_id)) {
				rearTextDatas=SingleMonoBehaviour<JsonManager>.GetInstance ().typeIdMapedReartextDic [data.t_type] [data.t_id];
			} else {
				rearTextDatas=SingleMonoBehaviour<JsonManager>.GetInstance ().typeIdMapedReartextDic [3] [1];
				Debug.LogWarning ("data.t_type:"+data.t_type +";data.t_id:"+data.t_id+" is not exiting!");
			}
			foreach (var rearText in rearTextDatas) {

				// Only the first rear text matching both action and result type is used. With no
				// match, the row is still shown and keeps the text and icons it already had.
				if (rearText.action_type == data.a_type && rearText.result_type == data.r_type) {
					var img_icon = item.FindChild ("Item/img_icon").GetComponent<Image> ();
					int index = Mathf.Clamp (data.a_type - 1, 0, icons.Length - 1);
					img_icon.sprite = icons [index];

					item.FindChild ("Item/txt_content").GetComponent<Text> ().text = rearText.text;
					// Action types 1 to 4 show a result level icon from r_type minus one, clamped;
					// other action types hide it.
					if (data.a_type <= 4) {
						int iconLevelIndex = Mathf.Clamp (data.r_type - 1, 0, icon_levels.Length - 1);
						item.FindChild ("Item/img_rare").gameObject.SetActive (true);
						item.FindChild ("Item/img_rare").GetComponent<Image> ().sprite = icon_levels [iconLevelIndex];
					} else {
						item.FindChild ("Item/img_rare").gameObject.SetActive (false);
					}

					// Type 1 shows a_value in cm, 2 as a percent, and 3 as the soil title with a
					// soil icon replacing the action icon. Types 4 to 7 show fixed labels. soilDic
					// must contain a_value.
					switch (data.a_type) {
					case 1:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = string.Format ("{0}cm", data.a_value);
						break;
					case 2:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = data.a_value + "%";
						break;
					case 3:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = SingleMonoBehaviour<JsonManager>.GetInstance ().soilDic [data.a_value].title;
						index = Mathf.Clamp (data.a_value - 1, 0, icon_soils.Length - 1);
						img_icon.sprite = icon_soils [index];
						break;
					case 4:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = "スキンシップ";
						break;
					case 5:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = "病気";
						break;
					case 6:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = "回復";
						break;
					case 7:
						item.FindChild ("Item/txt_title").GetComponent<Text> ().text = "進化";
						break;
					}
					// Native size is applied after the soil case may have swapped the sprite.
					img_icon.SetNativeSize ();
					break;
				}

			}
		}
	}
}

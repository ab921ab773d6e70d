/*
 * Lets the player pick a planter colour from a row of item objects and sends the choice through
 * PlanterColorLogic. SetPlanter must run first: it marks the item at the planter's stored colour
 * index and records the planter id. Clicks on an item's img_icon button move the single selection,
 * kept in mCurrentSelect, by toggling the item's img_rang and img_select children. On Yes, the
 * selected item's position in items is sent as the colour id together with the planter id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FenteLio
{
	public class ColorChangeDialog : BaseDialog
	{
		/// <summary>
		/// Colour choices in order. An item's index in this list is the colour id, so SetPlanter
		/// and OnButtonYesClick both depend on this order.
		/// </summary>
		public List<GameObject> items;

		/// <summary>
		/// The item whose markers are shown. It is null before the first SetPlanter or click, and
		/// at most one item is marked at a time.
		/// </summary>
		GameObject mCurrentSelect;

		public PlanterColorLogic planterColorLogic;
		public int planterId;
		protected override void Awake ()
		{
			base.Awake ();
			txtTitle.text = "プランター色変え";
			txtMsg.text = "プランターの色を選んでください。";

			foreach (var item in items) {
				// All icons share one handler, which tells the items apart by EventSystem's
				// current selection.
				item.transform.FindChild ("img_icon").GetComponent<Button> ().onClick.AddListener (OnChangeColor);
				item.transform.FindChild ("img_icon").GetComponent<Image> ().raycastTarget = true;
			}
		}

		public void SetPlanter (PlanterInfo item)
		{
			if (mCurrentSelect != null) {
				UnSelect (mCurrentSelect);
			}
			// item.color indexes items directly, so it must lie in 0..items.Count-1. For example,
			// color 2 marks the third item.
			Select (items [item.color]);
			mCurrentSelect = items [item.color];
			planterId = item.id;
		}

		public void OnChangeColor ()
		{
			var curGo = EventSystem.current.currentSelectedGameObject;
			// The clicked button is the img_icon child, so its parent is the item being chosen.
			// Clicking the item that is already selected changes nothing.
			if (mCurrentSelect != curGo.transform.parent.gameObject) {
				if (mCurrentSelect != null) {
					UnSelect (mCurrentSelect);
				}
				Select (curGo.transform.parent.gameObject);
				mCurrentSelect = curGo.transform.parent.gameObject;
			}
		}

		protected override void OnButtonYesClick ()
		{
			base.OnButtonYesClick ();
			// With no selection, IndexOf returns -1, and that value becomes colorid.
			int whichIndex = items.IndexOf (mCurrentSelect);
			planterColorLogic.planterColor = new PlanterColor ();
			planterColorLogic.planterColor.id = planterId;
			planterColorLogic.planterColor.colorid = whichIndex;
			planterColorLogic.SendAPI ();
			// When the logic reports completion, this reloads the carousel data and the my-page
			// data.
			planterColorLogic.complete = () => {
				SingleMonoBehaviour<MyPage>.GetInstance ().GetPage<CarouselUI> ().InitData ();
                SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
			};
		}

		void UnSelect (GameObject go)
		{
			go.transform.FindChild ("img_rang").gameObject.SetActive (false);
			go.transform.FindChild ("img_select").gameObject.SetActive (false);
		}

		void Select (GameObject go)
		{
			go.transform.FindChild ("img_rang").gameObject.SetActive (true);
			go.transform.FindChild ("img_select").gameObject.SetActive (true);
		}
	}
}

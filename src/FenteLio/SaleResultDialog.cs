/*
 * Result dialog listing up to five water rewards. Awake names the five item rows from item ids 1
 * to 5 in the item table. ShowDialog fills each row with the matching water amount from WaterInfo,
 * hides rows with nothing gained and picks the title from type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	/// <summary>
	/// 出荷結果对话框
	/// </summary>
	public class SaleResultDialog : BaseDialog
	{
		/// <summary>
		/// 项目
		/// </summary>
		public Transform[] items;

		public SaleResultDialog()
		{
			
		}

		protected override void Awake ()
		{
			base.Awake ();

			Dictionary<int, ItemJson.ItemData> itemDic =  JsonManager.GetInstance ().GetDictionary<ItemJson.ItemData> (JsonManager.GetInstance ().itemJson.data);

			ItemJson.ItemData data;

			// Item id n fills items[n-1], so items needs at least five entries. An id missing from
			// the table leaves that row's title unchanged.
			if(itemDic.TryGetValue (1, out data))
			{
				SetItem(this.items[0], data);
			}

			if(itemDic.TryGetValue (2, out data))
			{
				SetItem(this.items[1], data);
			}

			if(itemDic.TryGetValue (3, out data))
			{
				SetItem(this.items[2], data);
			}

			if(itemDic.TryGetValue (4, out data))
			{
				SetItem(this.items[3], data);
			}

			if(itemDic.TryGetValue (5, out data))
			{
				SetItem(this.items[4], data);
			}

			txtTitle.text = "出荷結果";
		}
			

		public void ShowDialog(WaterInfo waterInfo, int type=0)
		{
			MyPage.GetInstance().PlaySEVoice(SESound.SE_004.ToString());

			SetItemNum (items [0], waterInfo.water1);
			SetItemNum (items [1], waterInfo.water2);
			SetItemNum (items [2], waterInfo.water3);
			SetItemNum (items [3], waterInfo.water4);
			SetItemNum (items [4], waterInfo.water5);

			// Type 0 gives the shipping title; any other value gives the alternate title.
			if (type == 0) {
				txtTitle.text = "出荷結果";
			} else {
				txtTitle.text = "フレアイ結果";
			}
		}

		private void SetItem(Transform item, ItemJson.ItemData data)
		{

			item.FindChild ("Item/txt_title").GetComponent<Text> ().text = data.name;
		}

		private void SetItemNum(Transform item, int num)
		{
			// Zero or negative amounts hide the row. A positive amount such as 30 shows as a
			// coloured "30ml" line.
			if (num <= 0)
			{
				item.gameObject.SetActive (false);
			}else{
				item.gameObject.SetActive (true);
				item.FindChild ("Item/txt_content").GetComponent<Text> ().text = "<color=#FF5E5E>"+num+"ml</color> 獲得しました。";
			}
		}
	}
}

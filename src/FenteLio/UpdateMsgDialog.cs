/*
 * Dialog listing notice texts. On Awake it creates one row per notice under the grid and sizes the
 * grid at 120 units per row. It centres a short list with scrolling off, or turns scrolling on for
 * a longer one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	// 更新日志
	public class UpdateMsgDialog:BaseDialog
	{
		public GameObject itemPrefab;
		public GridLayoutGroup grid;
		public ScrollRect scrollRect;
		public GameObject scrollObj;
		public UpdateMsgDialog()
		{

		}


		protected override void Awake()
		{
			base.Awake();
			Init();
		}

		private void Init()
		{
			// With null or empty notice data no rows are made, and the layout stays as set in the
			// scene.
			if (Model.GetInstance.API_INFO.notice_info != null && Model.GetInstance.API_INFO.notice_info.Count > 0)
			{
				List<NoticeInfoData> messages = Model.GetInstance.API_INFO.notice_info;
				Debug.Log("messages.Count:" + messages.Count);
				for (int i = 0; i < messages.Count; i++)
				{
					CreateItem(messages[i].text);
				}
				RectTransform rt = grid.GetComponent<RectTransform>();
				grid.childAlignment = TextAnchor.MiddleCenter;

				// Up to 8 rows are centred in a 1000-unit area: 5 rows give height 600 and a y
				// offset of (1000-600)/2 = 200. From 9 rows the grid is taller than the area and y
				// becomes negative, e.g. 10 rows give -100.
				if (messages.Count <= 8)
				{
					rt.sizeDelta = new Vector2(rt.sizeDelta.x, messages.Count * 120);
					rt.anchoredPosition = new Vector2(0, (1000 - messages.Count*120) / 2);
					scrollRect.enabled = false;
					scrollObj.SetActive(false);
				}
				else
				{
					rt.sizeDelta = new Vector2(rt.sizeDelta.x, messages.Count * 120);
					scrollObj.SetActive(true);
					scrollRect.enabled = true;
					rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, (1000f - rt.sizeDelta.y) / 2);
				}

			}
		}
		private void CreateItem(string text)
		{
			var item = GameObject.Instantiate(itemPrefab);
			// SetParent keeps world position by default, so local position and scale are reset
			// afterwards to seat the row in the grid.
			item.transform.SetParent(grid.transform);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;

			item.transform.FindChild("Item/Title").GetComponent<Text>().text = text;

			item.SetActive(true);
		}

	}
}

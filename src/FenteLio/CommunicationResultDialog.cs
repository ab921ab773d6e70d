/*
 * Shows a communication result: the current planter's head icon, heart sliders filled from a
 * score, and a list of reward entries. ShowDialog reuses item objects and creates more from
 * itemPrefab when the pool runs short. It fills each item from voice, illustration or animation
 * master data, looked up by id in tables cached on first use. Filling an item also stamps its
 * get_at time and adds the entry to the owned lists of every plant data named in its target_id.
 * The grid is 190 units per entry, centred in a 700-unit view for at most four entries and
 * scrollable beyond that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace FenteLio
{
	public class CommunicationResultDialog : BaseDialog
	{
		public GridLayoutGroup grid;
		public List<GameObject> items;

		/// <summary>
		/// hearts 红心图片
		/// </summary>
		public List<Slider> hearts;

		public GameObject itemPrefab;

		/// <summary>
		/// Lookup tables keyed by id. They are built from JsonManager data the first time
		/// ShowDialog runs and kept for later calls.
		/// </summary>
		Dictionary<int,VoiceJson.VoiceData> voiceDic;
		Dictionary<int,AnimationJson.AnimationData> animationDic;
		Dictionary<int,IllustrationJson.IllustrationData> illustrationDic;

		/// <summary>
		/// Indexed by rarity minus one.
		/// </summary>
		public List<Sprite> rareSprites;
		/// <summary>
		/// Index 0 is the voice icon, 1 the animation icon and 2 the illustration icon.
		/// </summary>
		public List<Sprite> iconSprites;

		public GameObject scrollObj;
		public ScrollRect scrollRect;

		public Image img_head_back;
		public Image img_head;

		protected override void Awake ()
		{
			base.Awake ();
			// The search includes inactive children.
			scrollRect = this.GetComponentInChildren<ScrollRect> (true);
			scrollObj = scrollRect.gameObject;
		}

		/// <summary>
		/// scorePerHeart must not be zero, since it is used as a divisor. action becomes the Yes
		/// handler.
		/// </summary>
		public void ShowDialog (string title, string content, List<MemorialSaveData> itemDatas, int score, int scorePerHeart,UnityAction action)
		{
			txtTitle.text = title;
			txtMsg.text = content;
			Sprite sp = SingleMonoBehaviour<MyPage>.GetInstance ().GetHeadIcon (HeadSpriteType.Flower, SingleMonoBehaviour<MyPage>.GetInstance ().GetCurrentPlanter ().target_id);
			if (img_head != null) {
				img_head.sprite = sp;
			}
			if (img_head_back != null) {
				img_head_back.sprite = sp;
			}

			// Hearts are cleared first, so a reused dialog shows no fill left over from an earlier
			// score.
			foreach (var item in hearts) {
				item.value = 0;
			}

			if (voiceDic == null) {
				voiceDic = SingleMonoBehaviour<JsonManager>.GetInstance ().GetDictionary<VoiceJson.VoiceData> (SingleMonoBehaviour<JsonManager>.GetInstance ().voiceJson.data);
			}
			if (animationDic == null) {
				animationDic = SingleMonoBehaviour<JsonManager>.GetInstance ().GetDictionary<AnimationJson.AnimationData> (SingleMonoBehaviour<JsonManager>.GetInstance ().animationJson.data);
			}
			if (illustrationDic == null) {
				illustrationDic = SingleMonoBehaviour<JsonManager>.GetInstance ().GetDictionary<IllustrationJson.IllustrationData> (SingleMonoBehaviour<JsonManager>.GetInstance ().illustrationJson.data);
			}
			// Each full scorePerHeart fills one heart, and the remainder partly fills the next.
			// With score 250 and scorePerHeart 100, hearts 0 and 1 get 1 and heart 2 gets 0.5.
			// Hearts past hearts.Count are dropped.
			int tailHearts=score%scorePerHeart;
			int checkHearts = score / scorePerHeart;
			for (int i = 0; i < checkHearts; i++) {
				if (hearts.Count <= i) {
					break;
				}
				hearts [i].value = 1;
			}
			if (tailHearts > 0 && hearts.Count > checkHearts) {
				hearts [checkHearts].value = ((float)tailHearts) / scorePerHeart;
			}

			// All pooled items are hidden first. Only the items filled below become visible again,
			// because each Set method activates its item.
			foreach (var item in items) {
				item.SetActive (false);
			}
			for (int i = 0; i < itemDatas.Count; i++) {
				if (items.Count <= i) {
					// The pool grows when there are more entries than items, and new items stay in
					// items for later calls.
					var item=GameObject.Instantiate<GameObject> (itemPrefab);
					item.transform.SetParent (grid.transform);
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;

					item.transform.localPosition = Vector3.zero;
					items.Add (item);
				}
				var vd=itemDatas [i];
				// Mode 1 is voice, 2 is illustration and 3 is animation. An unknown mode, or an id
				// missing from its table, leaves the item hidden.
				switch (vd.mode) {
				case 1:
					VoiceJson.VoiceData vv;
					if (voiceDic.TryGetValue (vd.m_id, out vv)) {
						SetVoiceData (items [i], vv);
					}
					break;
				case 3:
					AnimationJson.AnimationData aa;
					if (animationDic.TryGetValue (vd.m_id, out aa)) {
						SetAnimationData (items [i], aa);
					}
					break;
				case 2:
					IllustrationJson.IllustrationData ii;
					if (illustrationDic.TryGetValue (vd.m_id, out ii)) {
						SetIllustrationData (items [i], ii);
					}
					break;
				}
			}
			Vector2 size = grid.GetComponent<RectTransform> ().sizeDelta;
			// Each entry is 190 tall, so 6 entries give 1140.
			size.y = itemDatas.Count * 190;
			grid.GetComponent<RectTransform> ().sizeDelta = size;
			grid.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -(size.y - 700f) / 2);
			// Makes the layout group place its children now instead of at the next layout pass.
			grid.CalculateLayoutInputHorizontal ();
			grid.CalculateLayoutInputVertical ();
			grid.SetLayoutHorizontal ();
			grid.SetLayoutVertical ();
			actionYes = action;
			RectTransform rect=grid.GetComponent<RectTransform> ();
			// Up to four entries fit without scrolling. With 3 entries the grid is 570 tall and is
			// placed at (700-570)/2 = 65. With 6 entries the same formula gives -220, and
			// scrolling is turned on.
			if (itemDatas.Count <= 4) {
				rect.anchoredPosition = new Vector2 (0, (700-itemDatas.Count*190) / 2);
				scrollRect.enabled = false;
				scrollObj.SetActive (true);
			} else {
				scrollObj.SetActive (true);
				scrollRect.enabled = true;
				rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x, (700 - rect.sizeDelta.y) / 2f);
			}
			grid.gameObject.SetActive (true);
		}

		void SetVoiceData (GameObject go, VoiceJson.VoiceData vv)
		{
			go.transform.FindChild ("Item/txt_title").GetComponent<Text> ().text = vv.name;
			go.transform.FindChild ("Item/txt_content").GetComponent<Text> ().text = vv.description;
			go.transform.FindChild ("Item/img_icon").GetComponent<Image> ().sprite = iconSprites [0];
			// Rarity r picks rareSprites[r-1]. If r-1 is not below the count, the prefab's current
			// rarity image stays.
			if (rareSprites.Count > (vv.rarity - 1)) {
				go.transform.FindChild ("Item/img_rare").GetComponent<Image> ().sprite = rareSprites [vv.rarity - 1];
			}
			go.SetActive (true);
			AddLocalMemorial (vv);
		}

		/// <summary>
		/// target_id lists plant ids separated by '|'. Each plant data found for target_type gains
		/// the voice unless it already owns that id, so repeated rewards are not added twice.
		/// </summary>
		void AddLocalMemorial (VoiceJson.VoiceData vv)
		{
			vv.get_at = TimeUtil.GetCurrentLocalTimeStamp ();
			var ids= JsonManager.GetIds (vv.target_id, '|');
			BaseSeedSeedingFlowerData s = null;
			for (int i = 0; i < ids.Count; i++) {
				s = SingleMonoBehaviour<JsonManager>.GetInstance ().GetPlantData (vv.target_type, ids [i]);
				if (s != null) {
					if (!s.IsOwnVoiceData (vv.id)) {
						s.AddOwnVoiceData (vv);
					}
				}
			}
		}

		void SetAnimationData (GameObject go, AnimationJson.AnimationData aa)
		{
			go.transform.FindChild ("Item/txt_title").GetComponent<Text> ().text = aa.name;
			go.transform.FindChild ("Item/txt_content").GetComponent<Text> ().text = aa.description;
			go.transform.FindChild ("Item/img_icon").GetComponent<Image> ().sprite = iconSprites [1];
			// Unlike voice and illustration, this also skips rarity 0, whose index would be -1.
			if ((rareSprites.Count > (aa.rarity - 1)) && ((aa.rarity - 1) >= 0)) {
				go.transform.FindChild ("Item/img_rare").GetComponent<Image> ().sprite = rareSprites [aa.rarity - 1];
			}
			go.SetActive (true);
			aa.get_at = TimeUtil.GetCurrentLocalTimeStamp ();
			AddLocalMemorial (aa);
		}

		/// <summary>
		/// Works like the voice overload but for animations: each plant in target_id that does not
		/// yet own the id gains it.
		/// </summary>
		void AddLocalMemorial (AnimationJson.AnimationData vv)
		{
			vv.get_at = TimeUtil.GetCurrentLocalTimeStamp ();
			var ids=JsonManager.GetIds (vv.target_id, '|');

			for (int i = 0; i < ids.Count; i++) {
				BaseSeedSeedingFlowerData s = SingleMonoBehaviour<JsonManager>.GetInstance ().GetPlantData (vv.target_type, ids [i]);
				if (s != null) {
					if (!s.IsOwnAnimationData (vv.id)) {
						s.AddOwnAnimationData (vv);
					}
				}
			}
		}

		void SetIllustrationData (GameObject go, IllustrationJson.IllustrationData ii)
		{
			go.transform.FindChild ("Item/txt_title").GetComponent<Text> ().text = ii.name;
			go.transform.FindChild ("Item/txt_content").GetComponent<Text> ().text = ii.description;
			go.transform.FindChild ("Item/img_icon").GetComponent<Image> ().sprite = iconSprites[2];
			if (rareSprites.Count > (ii.rarity - 1)) {
				go.transform.FindChild ("Item/img_rare").GetComponent<Image> ().sprite = rareSprites [ii.rarity - 1];
			}
			go.SetActive (true);
			ii.get_at = TimeUtil.GetCurrentLocalTimeStamp ();
			AddLocalMemorial (ii);
		}

		/// <summary>
		/// Works like the voice overload but for illustrations: each plant in target_id that does
		/// not yet own the id gains it.
		/// </summary>
		void AddLocalMemorial (IllustrationJson.IllustrationData vv)
		{
			vv.get_at = TimeUtil.GetCurrentLocalTimeStamp ();
			var ids=JsonManager.GetIds (vv.target_id, '|');
			BaseSeedSeedingFlowerData s = null;
			for (int i = 0; i < ids.Count; i++) {
				s = SingleMonoBehaviour<JsonManager>.GetInstance ().GetPlantData (vv.target_type, ids [i]);
				if (s != null) {
					if (!s.IsOwnIllustrationData (vv.id)) {
						s.AddOwnIllustrationData (vv);
					}
				}
			}

		}
	}
}

/*
 * Shows one achievement reward row and reports clicks back with the row's stored id and type. Init
 * fills the text and reward icon, then sets the overlay, border, button and new-badge state from
 * the player's progress record. ButtonHandler invokes unityAction, which the owning list assigns
 * after calling Init.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
		public UnityEngine.Events.UnityAction<int, int> unityAction;
		public Image iconField;
		public Image blackField;
		public Image borderField;
		public Image newField;
		public Text numField;
		public Text nameField;
		public Text descField;
		public Button button;
		int ID { get; set; }

		int Type { get; set; }

		public void Init (int type, AchievementJson.AchievementData data, FenteLio.AchievementDaily achievementDaily, int lastTime)
		{
				ID = data.id;
				Type = type;
				nameField.text = data.name;
				descField.text = data.description;
				iconField.sprite = FenteLio.MyPage.GetInstance ().GetItemSprite (data.reward_item_id);
				numField.text = string.Format ("x{0}", data.reward_item_num);
				// A record with status 0 is claimable and shows the new badge when its get_at is
				// later than lastTime. Status 1 is already claimed and is darkened. Any other
				// status leaves these widgets as they were. No record means the achievement is not
				// reached yet.
				if (achievementDaily != null) {
						if (achievementDaily.status == 0) {
								blackField.gameObject.SetActive (false);
								borderField.gameObject.SetActive (true);
								button.enabled = true;
								newField.gameObject.SetActive (lastTime < achievementDaily.get_at);
						} else if (achievementDaily.status == 1) {
								blackField.gameObject.SetActive (true);
								borderField.gameObject.SetActive (false);
								button.enabled = false;
						}
				} else {
						blackField.gameObject.SetActive (false);
						borderField.gameObject.SetActive (false);
						button.enabled = false;
				}
		}

		public void ButtonHandler ()
		{
				if (this.unityAction != null) {
						this.unityAction (this.ID, this.Type);
				}
		}
}

/*
 * Builds the achievement screen with two tabs, daily and total, each listing rows cloned from a
 * template item. Enabling the page plays music, binds the toggle callbacks and opens the daily
 * tab. Each tab clears the container, recolors the tab labels and backgrounds, sorts the
 * definitions by claim state and spawns one row per definition. A row click sends a receive
 * request through missionReceiveLogic, whose completion rebuilds the same tab and shows a dialog.
 * After building, each tab stores the current server timestamp, so rows obtained after the
 * previous visit get the new badge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace FenteLio
{
		public class Achievement : BasePage
		{
				public Transform container;
				public AchievementItem instantiator;
				public List<ShopToggle> shopToggleList;
				/// <summary>
				/// PlayerPrefs keys for the server timestamp of each tab's last build. Each value
				/// is read as lastTime before it is overwritten.
				/// </summary>
				private const string ACHIEVEMENT_DAILY = "ACHIEVEMENT_DAILY";
				private const string ACHIEVEMENT_TOTAL = "ACHIEVEMENT_TOTAL";
				public MissionReceiveLogic missionReceiveLogic;
				public Text text1;
				public Text text2;
				public Image bg1;
				public Image bg2;

				private void OnEnable ()
				{
						MyPage.GetInstance ().PlayBGMVoice (BGMSound.BGM_005.ToString ());
						CreateToggle ();
						InitDaily ();
				}

				/// <summary>
				/// Leaves the daily toggle on, as the next enable opens the daily tab; the callbacks
				/// are unbound first so that no tab is rebuilt while hidden.
				/// </summary>
				private void OnDisable ()
				{
						foreach (var shopToggle in this.shopToggleList) {
								shopToggle.unityAction = null;
								shopToggle.toggle.isOn = shopToggle.gameObject.name == "0";
						}
				}

				private void CreateToggle ()
				{
						var len = this.shopToggleList.Count;
						for (var i = 0; i < len; i++) {
								this.shopToggleList [i].unityAction = SwitchToggles;
						}
				}

				private void SwitchToggles (string toggleName)
				{
						MyPage.GetInstance ().PlaySEVoice (SESound.SE_002.ToString ());
						// Toggle "0" opens the daily tab and "1" opens the total tab; any other
						// name only plays the sound.
						switch (toggleName) {
						case "0":
								this.InitDaily ();
								break;
						case "1":
								this.InitMain ();
								break;
						}
				}

				private void Clean ()
				{
						// Destroy is deferred until later in the frame, so childCount does not
						// shrink during this loop and every old row is removed. The old rows still
						// exist while the new ones are added.
						for (int i = 0; i < container.childCount; i++) {
								GameObject.Destroy (this.container.GetChild (i).gameObject);
						}
				}

				private void InitDaily ()
				{
						Clean ();
						// The active tab gets the orange label and the half-transparent
						// background; InitMain mirrors this.
						text1.color = new Color (234 / 255f, 147 / 255f, 10 / 255f, 1f);
						text2.color = Color.white;
						bg1.color = new Color (1f, 1f, 1f, 0.5f);
						bg2.color = new Color (1f, 1f, 1f, 1f);
						var achievementDailyList = Model.GetInstance.UPDATE_INFO.achievement_daily_list;

						var tmpList = GetAchievementList (achievementDailyList, JsonManager.GetInstance ().achievementDailyJson.data);
						foreach (var achievementData in tmpList) {
								var data = achievementDailyList.FirstOrDefault (result => result.mission_id == achievementData.id);
								// Daily rows get type 1, which comes back as the mode in SendAPI
								// and selects this tab again in RefreshItem.
								this.InitItem (1, achievementData, data, PlayerPrefs.GetInt (ACHIEVEMENT_DAILY, 0));
						}

						// This is written only after all rows are built, so every row of this
						// visit compares against the previous visit's timestamp.
						PlayerPrefs.SetInt (ACHIEVEMENT_DAILY, TimeUtil.GetCurrentServerTimeStamp ());
				}

				private void InitItem (int type, AchievementJson.AchievementData data, AchievementDaily achievementDaily, int lastTime)
				{
						// The copy is activated at the end, so it shows even when the template
						// itself is inactive.
						var item = GameObject.Instantiate<AchievementItem> (this.instantiator, Vector3.zero, Quaternion.identity);
						item.transform.SetParent (this.container);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
						item.Init (type, data, achievementDaily, lastTime);
						// id and mode come from AchievementItem.ButtonHandler as the row's
						// definition id and its type (1 for daily, 2 for total).
						item.unityAction = (int id, int mode) => {
								this.SendAPI (id, mode);
								MyPage.GetInstance ().PlaySEVoice (SESound.SE_002.ToString ());
						};
						item.gameObject.SetActive (true);
				}

				/// <summary>
				/// Orders definitions as claimable (status 0) first, then those with no record or
				/// another status, then claimed (status 1), keeping definition order within each
				/// group. Example: A claimed, B with no record and C claimable give C, B, A. Each
				/// definition linearly searches the record list.
				/// </summary>
				private List<AchievementJson.AchievementData> GetAchievementList (List<AchievementDaily> list, AchievementJson.AchievementData[] datas)
				{
						var claimable = new List<AchievementJson.AchievementData> ();
						var claimed = new List<AchievementJson.AchievementData> ();
						var unReceived = new List<AchievementJson.AchievementData> ();
						var dataList = new List<AchievementJson.AchievementData> ();

						foreach (var achievementData in datas) {
								var data = list.FirstOrDefault (result => result.mission_id == achievementData.id);
								if (data != null && data.status == 0) {
										claimable.Add (achievementData);
								} else if (data != null && data.status == 1) {
										claimed.Add (achievementData);
								} else {
										unReceived.Add (achievementData);
								}
						}
						dataList.AddRange (claimable);
						dataList.AddRange (unReceived);
						dataList.AddRange (claimed);

						return dataList;
				}

				private void InitMain ()
				{
						Clean ();
						text1.color = Color.white;
						text2.color = new Color (234 / 255f, 147 / 255f, 10 / 255f, 1f);
						bg1.color = new Color (1f, 1f, 1f, 1f);
						bg2.color = new Color (1f, 1f, 1f, 0.5f);

						var achievementList = Model.GetInstance.UPDATE_INFO.achievement_list;

						var tmpList = GetAchievementList (achievementList, JsonManager.GetInstance ().achievementJson.data);
						foreach (var achievementData in tmpList) {
								var data = achievementList.FirstOrDefault (result => result.mission_id == achievementData.id);
								this.InitItem (2, achievementData, data, PlayerPrefs.GetInt (ACHIEVEMENT_TOTAL, 0));
						}

						PlayerPrefs.SetInt (ACHIEVEMENT_TOTAL, TimeUtil.GetCurrentServerTimeStamp ());
				}

				private void SendAPI (int id, int mode)
				{
						// The shared missionReceiveLogic is reconfigured on every click, and its
						// complete callback is replaced each time, not added to.
						this.missionReceiveLogic.mission_id = id;
						this.missionReceiveLogic.mode = mode;
						this.missionReceiveLogic.complete = () => {
								this.RefreshItem (mode);
								// Shows a fixed reward-received message after the list is rebuilt.
								GameInitialization.GetInstance ().commonDialog.ShowMessage ("アチーブメント", "アチーブメント達成報酬を受け取りました。", false, true);
						};
						this.missionReceiveLogic.SendAPI ();
				}

				private void RefreshItem (int type)
				{
						// Any type other than 1 rebuilds the total tab.
						if (type == 1) {
								this.InitDaily ();
						} else {
								this.InitMain ();
						}
				}
		}
}

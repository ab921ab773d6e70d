/*
 * Shows the friend list page, reusing row objects and cloning a hidden prefab when more rows are
 * needed. Awake hides the prefab, attaches the list and follow logic components, finds the follow
 * counter text and fills the rows. Enabling the page plays music and can start a tutorial dialog.
 * Followed friends are listed first, and each row shows a name, a day count, a follow or unfollow
 * button and four icons. A row button calls back into the page's Follow, which sends the request
 * and, on completion, flips the friend's flag and redraws the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FenteLio;
using UnityEngine.UI;

namespace FenteLio
{
		public class Coconet : BasePage
		{
				public VerticalLayoutGroup verticalLayoutGroup;
				public GameObject itemPrefab;
				public List<GameObject> items;
				public Sprite sprite_empty;
				private FriendFollowLogic mFriendFollowLogic;
				public Text txt_friend_count;


				protected override void Awake ()
				{
						base.Awake ();
						itemPrefab.SetActive (false);
						gameObject.AddComponent<FriendListLogic> ();
						mFriendFollowLogic = gameObject.AddComponent<FriendFollowLogic> ();
						// Replaces any inspector value with the Text found at this child path.
						txt_friend_count = transform.FindChild ("Top/Image/Num").GetComponent<Text> ();
						InitDatas ();
				}

				void OnEnable ()
				{
						MyPage.GetInstance ().PlayBGMVoice (BGMSound.BGM_005.ToString ());

						// The tutorial starts only when the local cache check returns false.
						if (!LocalDataCacheManager.GetInstance ().TutorialCoconet ()) {

								StartCoroutine (_DelayShowTutorial ());
						}
				}

				/// <summary>
				/// UI input is off while the coroutine waits one frame and then one second. The
				/// same dialog instance receives its three lists before it is shown, and input is
				/// enabled again right after ShowDialog.
				/// </summary>
				IEnumerator _DelayShowTutorial ()
				{
						MyPage.GetInstance ().SendTutorialStatus (6);
						MyPage.GetInstance ().DisableUIEvent ();
						yield return null;
						yield return new WaitForSeconds (1);
						List<string> sprite_names = new List<string> ();
						sprite_names.Add ("8");


						List<string> titles = new List<string> ();
						titles.Add ("ココネットって?");

						List<string> msgs = new List<string> ();
						msgs.Add ("たくさんのプレイヤーをフォローしよう!\nフォロー先で育てられている\nココネが遊びに来ることも・・・?!");
						MyPage.GetInstance ().GetDialog<TutorialPhase1Dialog> ().sprite_names = sprite_names;
						MyPage.GetInstance ().GetDialog<TutorialPhase1Dialog> ().titles = titles;
						MyPage.GetInstance ().GetDialog<TutorialPhase1Dialog> ().msgs = msgs;
						MyPage.GetInstance ().ShowDialog<TutorialPhase1Dialog> ();
						MyPage.GetInstance ().EnableUIEvent ();
				}


				private void InitDatas ()
				{
						// Every pooled row is hidden first, so rows beyond the current friend
						// count stay hidden.
						for (int i = 0; i < items.Count; i++) {
								items [i].SetActive (false);
						}
						List<FriendData> friends = Model.GetInstance.UPDATE_INFO.friend_list;
						// Swaps each followed friend to nextIndex, which reorders the Model's own
						// list in place. Example: [A, B(f), C, D(f)] becomes [B, D, C, A].
						// Followed friends keep their order, but unfollowed ones can change order.
						int nextIndex = 0;
						for (int i = 0; i < friends.Count; i++) {
								if (friends [i].is_follow == 1) {
										FriendData f = friends [i];
										friends [i] = friends [nextIndex];
										friends [nextIndex] = f;
										nextIndex++;
								}

						}

						int followCount = 0;
						if (friends != null) {
								for (int i = 0; i < friends.Count; i++) {
										// Rows are reused by index. Only when the pool runs out is
										// a clone made, parented under the layout group and
										// appended to items.
										if (items.Count > i) {
												SetData (items [i], friends [i]);
										} else {
												GameObject item = GameObject.Instantiate (itemPrefab);
												item.transform.SetParent (verticalLayoutGroup.transform);
												item.transform.localScale = Vector3.one;
												item.transform.localPosition = Vector3.zero;
												items.Add (item);
												SetData (item, friends [i]);
										}
										if (friends [i].is_follow == 1) {
												followCount += 1;
										}
								}
								// Shows followed friends over all friends; for example, 2 of 5
								// followed reads "2/5".
								txt_friend_count.text = followCount + "/" + friends.Count;
						}
				}

				private void SetData (GameObject item, FriendData data)
				{
						item.SetActive (true);
						CoconetItem coconetItem = item.GetComponent<CoconetItem> ();
						coconetItem.friendData = data;
						Text txt_name = coconetItem.txt_name;
						Text txt_time = coconetItem.txt_time;
						Transform follow = coconetItem.follow;
						Transform unfollow = coconetItem.unfollow;
						Image iconback0 = coconetItem.iconback0;
						Image iconback1 = coconetItem.iconback1;
						Image iconback2 = coconetItem.iconback2;
						Image iconback3 = coconetItem.iconback3;
						Image icon0 = coconetItem.icon0;
						Image icon1 = coconetItem.icon1;
						Image icon2 = coconetItem.icon2;
						Image icon3 = coconetItem.icon3;
						txt_name.text = data.friend_name;
						txt_time.text = data.days + "日";
						if (data.is_follow == 1) {
								follow.gameObject.SetActive (false);
								unfollow.gameObject.SetActive (true);
						} else {
								follow.gameObject.SetActive (true);
								unfollow.gameObject.SetActive (false);
						}
						SetItem (icon0, iconback0, data.t_type1, data.t_id1);
						SetItem (icon1, iconback1, data.t_type2, data.t_id2);
						SetItem (icon2, iconback2, data.t_type3, data.t_id3);
						SetItem (icon3, iconback3, data.t_type4, data.t_id4);
				}

				/// <summary>
				/// A positive type shows the head icon from MyPage and disables the back image;
				/// icon and back are grayed unless the type is 3. Zero or a negative type shows
				/// only the back image with sprite_empty. Colors are reset to white first because
				/// rows are reused.
				/// </summary>
				private void SetItem (Image icon, Image iconBack, int type, int id)
				{
						iconBack.color = Color.white;
						icon.color = Color.white;
						if (type > 0) {
								icon.gameObject.SetActive (true);
								iconBack.enabled = false;
								icon.sprite = MyPage.GetInstance ().GetHeadIcon ((HeadSpriteType)type, id);
								if (type != 3) {
										iconBack.color = Color.gray;
										icon.color = Color.gray;
								}
						} else {
								iconBack.enabled = true;
								icon.gameObject.SetActive (false);
								iconBack.sprite = sprite_empty;
						}
				}

				private void SetTotalCount ()
				{
						int followCount = 0;
						List<FriendData> friends = Model.GetInstance.UPDATE_INFO.friend_list;
						for (int i = 0; i < friends.Count; i++) {
								if (friends [i].is_follow == 1) {
										followCount += 1;
								}
						}
						txt_friend_count.text = followCount + "/" + friends.Count;
				}

				public void Follow (CoconetItem item)
				{
						// A new payload is built for each call. Mode 2 is sent for a friend
						// currently followed and mode 1 otherwise, and the complete callback
						// replaces any earlier one.
						mFriendFollowLogic.data = new FriendFollowData ();
						mFriendFollowLogic.data.friend_id = item.friendData.friend_id;
						if (item.friendData.is_follow == 1) {
								mFriendFollowLogic.data.mode = 2;
						} else {
								mFriendFollowLogic.data.mode = 1;
						}
						mFriendFollowLogic.complete = () => {
								// Flips the flag only after the request completes, then swaps the
								// visible button. InitDatas redraws every row and re-sorts
								// followed friends to the top.
								if (item.friendData.is_follow == 1) {
										item.friendData.is_follow = 0;
								} else {
										item.friendData.is_follow = 1;
								}
								if (item.friendData.is_follow == 1) {
										item.follow.gameObject.SetActive (false);
										item.unfollow.gameObject.SetActive (true);
										mFriendFollowLogic.data.mode = 1;
								} else {
										item.follow.gameObject.SetActive (true);
										item.unfollow.gameObject.SetActive (false);
										mFriendFollowLogic.data.mode = 2;
								}
								SetTotalCount ();
								InitDatas ();
						};
						mFriendFollowLogic.SendAPI ();
				}
		
		}

		/// <summary>
		/// Row component holding the widgets that SetData fills and the friend shown in the row.
		/// </summary>
		public class CoconetItem :MonoBehaviour
		{
				public Text txt_name;
				public Text txt_time;
				public Transform follow;
				public Transform unfollow;
				public Image iconback0;
				public Image iconback1;
				public Image iconback2;
				public Image iconback3;
				public Image icon0;
				public Image icon1;
				public Image icon2;
				public Image icon3;

				public FriendData friendData;

				void Awake ()
				{
						// Both buttons share one handler; Coconet.Follow decides the direction
						// from friendData.is_follow.
						follow.GetComponent<Button> ().onClick.AddListener (Follow);
						unfollow.GetComponent<Button> ().onClick.AddListener (Follow);
				}

				void Follow ()
				{
						MyPage.GetInstance ().PlaySEVoice (SESound.SE_002.ToString ());
						// Finds the page through MyPage instead of holding a reference to it.
						MyPage.GetInstance ().GetPage<Coconet> ().Follow (this);
				}
		}

}

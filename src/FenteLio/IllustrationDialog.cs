/*
 * Shows a full-screen illustration on the dialog's own Image and can play its voices. In Awake a
 * Button is added to the same object. Tapping the image then closes the dialog, enables notices on
 * my page again and plays the Yes sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace FenteLio
{
	public class IllustrationDialog : BaseDialog
	{
		Image img_back;

		Button btn_back;
		protected override void Awake ()
		{
			base.Awake ();
			img_back = GetComponent<Image> ();
			mHasOpenVoice = false;
			// The button sits on the dialog's root object, so a tap anywhere on the image closes
			// it.
			btn_back = gameObject.AddComponent<Button> ();
			btn_back.onClick.AddListener (() => {
				this.gameObject.SetActive (false);
				SingleMonoBehaviour<MyPage>.GetInstance ().GetPage<common.mypage.mypage.MyPage>().noticeEnable = true;
              if (SingleMonoBehaviour<MyPage>.GetInstance() != null)
                {
                    SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(soundYes.ToString());
                }
            });
		}

		public void ShowIllustration (IllustrationJson.IllustrationData illustrationData,bool isPlayVoice=true)
		{
			img_back.sprite = SingleMonoBehaviour<MyPage>.GetInstance ().GetIllustration (illustrationData.id);

			if (isPlayVoice) {
				// voice_id holds '|' groups of ids separated by '_'. Groups play side by side, the ids of one group one after another.
				foreach (var voiceIds in JsonManager.GetIllustrationVoiceIds(illustrationData.voice_id)) {
					if (voiceIds.Count > 0) {
						StartCoroutine (_PlayVoice (voiceIds));
					}
				}
			}
		}

		/// <summary>
		/// Plays the first id and waits for the length that PlayVoice returns. It then starts a new
		/// coroutine for the remaining ids. An unknown id is skipped after one frame.
		/// </summary>
		IEnumerator _PlayVoice (System.Collections.Generic.List<int> voices)
		{
			var id = voices [0];
			// RemoveAt changes the list that was passed in, so playback uses up each group's list.
			voices.RemoveAt (0);
			VoiceJson.VoiceData voiceData;
			if (SingleMonoBehaviour<JsonManager>.GetInstance ().voiceDic.TryGetValue (id, out voiceData)) {
				// Illustration voices are not recorded as memorials, as in MyPage.PlayIllustrationVoice.
				float delay = SingleMonoBehaviour<MyPage>.GetInstance ().PlayVoice (voiceData,false);
				yield return new WaitForSeconds (delay);
			}
			yield return null;
			if (voices.Count > 0) {
				StartCoroutine (_PlayVoice (voices));
			}
		}
	}
}

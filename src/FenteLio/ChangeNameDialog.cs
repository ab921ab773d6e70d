/*
 * Validates a player name typed into an InputField. If the name passes, it is stored, success is
 * reported, the dialog closes, and a rename request is sent whose completion refreshes the Profile
 * name text. Checkout rejects a name in this order: empty, longer than eight characters, an exact
 * match in the NG word list from JsonManager, then any match of the character regex. Each failure
 * shows a common message dialog and reports false together with the name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

namespace FenteLio
{
	public class ChangeNameDialog : BaseDialog {
		public InputField input;
		/// <summary>
		/// Receives the outcome: true with the trimmed name on success, or false with the same name
		/// on any rejection.
		/// </summary>
		public UnityEngine.Events.UnityAction<bool,string> unityAction;
		const int MAX_NAME_LENGTH = 8;
		//禁止词的正则表达式
		internal const string errorInput = @"(?:(?:\u0023|[\u0030-\u0039])\u20E3)|(?:\uD83C\uDDE8\uD83C\uDDF3|\uD83C\uDDE9\uD83C\uDDEA|\uD83C\uDDEA\uD83C\uDDF8|\uD83C\uDDEB\uD83C\uDDF7|\uD83C\uDDEC\uD83C\uDDE7|\uD83C\uDDEE\uD83C\uDDF9|\uD83C\uDDEF\uD83C\uDDF5|\uD83C\uDDF0\uD83C\uDDF7|\uD83C\uDDF7\uD83C\uDDFA|\uD83C\uDDFA\uD83C\uDDF8)|(?:\u00A9|\u00AE|\u2002|\u2003|\u2005|\u203C|\u2049|\u2122|\u2139|[\u2194-\u2199]|\u21A9|\u21AA|\u231A|\u231B|\u23E9|\u23EA|\u23EB|\u23EC|\u23F0|\u23F3|\u24C2|\u25AA|\u25AB|\u25B6|\u25C0|\u25FB|\u25FC|\u25FD|\u25FE|\u2600|\u2601|\u260E|\u2611|\u2614|\u2615|\u261D|\u263A|\u2648|\u2649|\u264A|\u264B|\u264C|\u264D|\u264E|\u264F|\u2650|\u2651|\u2652|\u2653|\u2660|\u2663|\u2665|\u2666|\u2668|\u267B|\u267F|\u2693|\u26A0|\u26A1|\u26AA|\u26AB|\u26BD|\u26BE|\u26C4|\u26C5|\u26CE|\u26D4|\u26EA|\u26F2|\u26F3|\u26F5|\u26FA|\u26FD|\u2702|\u2705|\u2708|\u2709|\u270A|\u270B|\u270C|\u270F|\u2712|\u2714|\u2716|\u2728|\u2733|\u2734|\u2744|\u2747|\u274C|\u274E|\u2753|\u2754|\u2755|\u2757|\u2764|\u2795|\u2796|\u2797|\u27A1|\u27B0|\u2934|\u2935|\u2B05|\u2B06|\u2B07|\u2B1B|\u2B1C|\u2B50|\u2B55|\u3030|\u303D|\u3297|\u3299|\uD83C\uDC04|\uD83C\uDCCF|\uD83C\uDD70|\uD83C\uDD71|\uD83C\uDD7E|\uD83C\uDD7F|\uD83C\uDD8E|\uD83C[\uDD91-\uDD9A]|\uD83C\uDE01|\uD83C\uDE02|\uD83C\uDE1A|\uD83C\uDE2F|\uD83C[\uDE32-\uDE3A]|\uD83C\uDE50|\uD83C\uDE51|\uD83C[\uDF00-\uDF0C]|\uD83C\uDF0F|\uD83C\uDF11|\uD83C\uDF13|\uD83C\uDF14|\uD83C\uDF15|\uD83C\uDF19|\uD83C\uDF1B|\uD83C\uDF1F|\uD83C\uDF20|\uD83C\uDF30|\uD83C\uDF31|\uD83C\uDF34|\uD83C\uDF35|\uD83C[\uDF37-\uDF4F]|\uD83C[\uDF51-\uDF7B]|\uD83C[\uDF80-\uDF93]|\uD83C[\uDFA0-\uDFC4]|\uD83C\uDFC6|\uD83C\uDFC8|\uD83C\uDFCA|\uD83C[\uDFE0-\uDFE3]|\uD83C[\uDFE5-\uDFF0]|\uD83D\uDC0C|\uD83D\uDC0D|\uD83D\uDC0E|\uD83D\uDC11|\uD83D\uDC12|\uD83D\uDC14|\uD83D\uDC17|\uD83D\uDC18|\uD83D\uDC19|\uD83D[\uDC1A-\uDC29]|\uD83D[\uDC2B-\uDC3E]|\uD83D\uDC40|\uD83D[\uDC42-\uDC64]|\uD83D[\uDC66-\uDC6B]|\uD83D[\uDC6E-\uDCAC]|\uD83D[\uDCAE-\uDCB5]|\uD83D[\uDCB8-\uDCEB]|\uD83D\uDCEE|\uD83D[\uDCF0-\uDCF7]|\uD83D[\uDCF9-\uDCFC]|\uD83D\uDD03|\uD83D[\uDD0A-\uDD14]|\uD83D[\uDD16-\uDD2B]|\uD83D[\uDD2E-\uDD3D]|\uD83D[\uDD50-\uDD5B]|\uD83D[\uDDFB-\uDDFF]|\uD83D[\uDE01-\uDE06]|\uD83D[\uDE09-\uDE0D]|\uD83D\uDE0F|\uD83D\uDE12|\uD83D\uDE13|\uD83D\uDE14|\uD83D\uDE16|\uD83D\uDE18|\uD83D\uDE1A|\uD83D\uDE1C|\uD83D\uDE1D|\uD83D\uDE1E|\uD83D[\uDE20-\uDE25]|\uD83D[\uDE28-\uDE2B]|\uD83D\uDE2D|\uD83D[\uDE30-\uDE33]|\uD83D\uDE35|\uD83D[\uDE37-\uDE40]|\uD83D[\uDE45-\uDE80]|\uD83D\uDE83|\uD83D\uDE84|\uD83D\uDE85|\uD83D\uDE87|\uD83D\uDE89|\uD83D\uDE8C|\uD83D\uDE8F|\uD83D\uDE91|\uD83D\uDE92|\uD83D\uDE93|\uD83D\uDE95|\uD83D\uDE97|\uD83D\uDE99|\uD83D\uDE9A|\uD83D\uDEA2|\uD83D\uDEA4|\uD83D\uDEA5|\uD83D[\uDEA7-\uDEAD]|\uD83D\uDEB2|\uD83D\uDEB6|\uD83D\uDEB9|\uD83D[\uDEBA-\uDEBE]|\uD83D\uDEC0)";
		protected override void OnButtonYesClick() 
		{
			// Trimming comes first, so a name made only of spaces becomes empty and fails the
			// first check.
			string name = input.text.Trim ();
			Debug.Log ("userName:"+name);

			if(Checkout(name)){

				// The name is stored locally before the request is sent, so it already holds the
				// new name before any server reply arrives.
				GameConstant.userName = name;
				if (unityAction != null)
				{
					unityAction.Invoke(true,name);
				}

				base.OnButtonYesClick ();

				// Needs a PlayerChangeNameLogic on the same GameObject. The complete callback
				// reads the name back from Model's update info, not from the local value.
				PlayerChangeNameLogic logic = gameObject.GetComponent<PlayerChangeNameLogic> ();
				logic.data = new PlayerChangeNameData ();
				logic.data.name = name;
				logic.complete = () => {
					SingleMonoBehaviour<MyPage>.GetInstance().GetPage<Profile>().nameText.text = Model.GetInstance.UPDATE_INFO.player.name;
				};
				logic.SendAPI ();
			} else {
				if (unityAction != null) {
					unityAction.Invoke (false, name);
				}
			}
		}

		private bool Checkout(string userName)
		{
			if (string.IsNullOrEmpty (userName)) {
				SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("入力を確認できません", "入力を行ってください。", false, true);
				return false;
			}
			// Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
			// takes two of the eight slots, while each kana takes one.
			if (userName.Length > MAX_NAME_LENGTH) {
				SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("制限文字数を超過しています", 
					string.Format("制限文字数を超過していると入力内容を登録する\nことはできません。\n入力内容をご確認ください。",MAX_NAME_LENGTH), false, true);
				return false;
			}

			NgJson ngs = SingleMonoBehaviour<JsonManager>.GetInstance().ngJson;
			// Each NG entry is compared with whole-string, case-sensitive equality against the
			// full name, not searched for inside it.
			for (int i = 0; i < ngs.data.Length; i++) {
				if (userName == ngs.data[i].name) {

					//判断不通过的情况；
					SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("禁止語句が含まれています",
						"禁止語句が含まれていると入力内容の登録をする\nことはできません。\n入力内容をご確認ください。", false, true);
					return false;
				}
			}

			//使用正则表达式判断名字中是否含有特殊字符
			Match match = Regex.Match(userName, errorInput);
			if (match.Success)
			{	
				SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("禁止語句が含まれています",
					"禁止語句が含まれていると入力内容の登録をする\nことはできません。\n入力内容をご確認ください。", false, true);
				return false;			
			}
			return true;
		}

	}
}

/*
 * Purchase confirmation for SOL. Awake sets default labels. Purechase shows the title, the
 * description, the player's current SOL and the amount after buying, then stores the action for
 * the confirm button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
	/// <summary>
	/// Dialog sol purchase.
	/// </summary>
	public class SOLPurechaseDialog : BaseConfirmDialog
	{

		//标题
		public Text txt_sol_title;

		//描述
		public Text txt_sol_desc;

		//购买前数量
		public Text txt_has_pre;

		//当前数量
		public Text txt_has_current;

		//SOl图标
		public Sprite[] icons;


		public SOLPurechaseDialog()
		{
			
		}

		protected override void Awake ()
		{
			base.Awake ();

			txtTitle.text = "SOL購入";
			txt_sol_desc.text = "SOL購入说明文";
			txtMsg.text = "購入しますか?";
		}

		/// <summary>
		/// 設置購入SOL信息
		/// </summary>
		/// <param name="buyNum">Buy number.</param>

		public void Purechase (int buyNum, UnityAction action = null,string title = "title", string msg = "message")
		{
			int current = Model.GetInstance.UPDATE_INFO.player.sol;

			// This is a displayed value only: e.g. 120 held plus 50 bought shows 170, and nothing
			// here changes the player's balance.
			int after = current + buyNum;

			txt_sol_title.text = title;
			txt_sol_desc.text = msg;
			txt_has_pre.text = current + string.Empty;
			txt_has_current.text = after + string.Empty;

			actionYes = action;
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	/// <summary>
	/// Dialog sol no enough.对话框不足
	/// </summary>
	public class SOLNoEnoughDialog : BaseDialog
	{
		/// <summary>
		/// No behaviour of its own; everything comes from BaseDialog.
		/// </summary>
		public SOLNoEnoughDialog()
		{
			
		}
	}
}

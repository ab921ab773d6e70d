/*
 * Dialog that shares the texture in texture2d to Facebook or Twitter through ShareManager, with
 * one listener added per button in Awake. OnEnable clears mHasOpenVoice before the base enable
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;
using DG.Tweening;

namespace FenteLio
{
	// SNS分享对话框
	public class SNSShareDialog : BaseDialog
	{
		/// <summary>
		/// 分享的图片
		/// </summary>
		public RawImage img_share;

		/// <summary>
		/// fb分享按钮
		/// </summary>
		public Button btn_fb;

		/// <summary>
		/// twitter分享按钮
		/// </summary>
		public Button btn_twitter;

		/// <summary>
		/// line分享按钮
		/// </summary>
		public Button btn_line;

		/// <summary>
		/// 纹理图
		/// </summary>
		public Texture2D texture2d;

		protected override void OnEnable ()
		{
			mHasOpenVoice = false;

			base.OnEnable ();

		}

		protected override void Awake ()
		{
			base.Awake ();


			btn_fb.onClick.AddListener (
				//分享fb
				() =>
				{
					// texture2d is read at click time, so it must be assigned before a share
					// button is tapped.
					ShareManager.GetInstance().ShareImage(texture2d,PlatformType.Facebook);

					Debug.Log("FB click");
				}
			);

			btn_twitter.onClick.AddListener (
				//分享twitter
				() =>
				{
					ShareManager.GetInstance().ShareImage(texture2d,PlatformType.Twitter);

					Debug.Log("Twitter click");
				}
			);
		}
	}

}

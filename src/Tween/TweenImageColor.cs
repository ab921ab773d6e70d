/*
 * Animates a UI Image's color through TweenBase overrides: Play and ResetToBegin set it to from,
 * and DoTween blends from to to by the evaluate value.
 */
#region Namespace Declaration
using UnityEngine;
using UnityEngine.UI;
#endregion
namespace Tween
{
	#region TweenImageColor Class
	/// <summary>
	/// Imageのカラー
	/// </summary>
	public class TweenImageColor : TweenBase
	{
		/// <summary>
		/// The default start is white with zero alpha, so with defaults the image fades in to
		/// opaque white.
		/// </summary>
		public Color from = new Color( 1f, 1f, 1f, 0f );
		public Color to   = Color.white;
		public Image targetImage = null;

		#region MonoBehaviour
		/// <summary>
		/// オーバーライド：Unityイベント関数＆本クラスデータの初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake( );
			// Falls back to the Image on this object when none is assigned; Play repeats the same
			// fallback.
			if ( targetImage == null )	targetImage = GetComponent<Image>( );
		}
		#endregion

		#region TweenScale
		/// <summary>
		/// オーバーライド：ImageColorアニメーションの更新処理
		/// </summary>
		protected override void DoTween( float evaluate )
		{
			// Color.Lerp clamps evaluate to 0..1 and blends all four channels; with the defaults,
			// evaluate 0.5 gives white at alpha 0.5.
			base.DoTween( evaluate );
			// ImageColorアニメーションの更新処理
			targetImage.color = Color.Lerp( from, to, evaluate );
		}

		/// <summary>
		/// オーバーライド：Tweenの再生
		/// </summary>
		public override bool Play()
		{
			// When the base refuses to start, the color is left unchanged.
			if( !base.Play( ) )   return false;
			// 対象オブジェクトがnullの場合は自身のUI.Imageを取得
			if ( targetImage == null ) targetImage = GetComponent<Image>( );
			// Imageの初期化
			targetImage.color = from;
			return true;
		}

		/// <summary>
		/// オーバーライド：手動のTween時間変更
		/// </summary>
		public override void ResetToBegin( )
		{
			// No null fallback here, so targetImage must already be set by Awake or Play.
			base.ResetToBegin( );
			// Imageの初期化
			targetImage.color = from;
		}
		#endregion
	}
	#endregion
}

/*
 * Fades a CanvasGroup's alpha through TweenBase overrides: Play and ResetToBegin set alpha to
 * from, and DoTween interpolates from to to by the evaluate value.
 */
#region Namespace Declaration
#endregion
namespace Tween
{
	#region TweenCanvasGroup Class
	/// <summary>
	/// CanvasGroupのαのTweenクラス
	/// </summary>
	public class TweenCanvasGroup : TweenBase
	{
		public float from = 0;
		public float to   = 1;
		public UnityEngine.CanvasGroup target;

		#region MonoBehaviour
		/// <summary>
		/// オーバーライド：Unityイベント関数＆本クラスデータの初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake( );
			// Falls back to the CanvasGroup on this object when none is assigned; Play repeats the
			// same fallback.
			if ( target == null )   target = GetComponent<UnityEngine.CanvasGroup>( );
		}
		#endregion

		#region TweenScale
		/// <summary>
		/// オーバーライド：アルファアニメーションの更新処理
		/// </summary>
		protected override void DoTween( float evaluate )
		{
			// Mathf.Lerp clamps evaluate to 0..1, so alpha never goes past from or to; with from
			// 0, to 1 and evaluate 0.25, alpha is 0.25.
			base.DoTween( evaluate );
			// アルファアニメーションの更新処理
			target.alpha = UnityEngine.Mathf.Lerp( from, to, evaluate );
		}

		/// <summary>
		/// オーバーライド：Tweenの再生
		/// </summary>
		public override bool Play()
		{
			// When the base refuses to start, alpha is left unchanged and false is passed on.
			if( !base.Play( ) )   return false;
			// 対象オブジェクトがnullの場合は自身のCanvasGroupを取得
			if ( target == null ) target = GetComponent<UnityEngine.CanvasGroup>( );
			// アルファの初期化
			target.alpha = from;
			return true;
		}

		/// <summary>
		/// オーバーライド：手動のTween時間変更
		/// </summary>
		public override void ResetToBegin( )
		{
			// No null fallback here, so target must already be set by Awake or Play.
			base.ResetToBegin( );
			// アルファの初期化
			target.alpha = from;
		}
		#endregion
	}
#endregion
}

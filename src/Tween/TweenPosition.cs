/*
 * Moves mTrans in local space through TweenBase overrides: Play and ResetToBegin place it at from,
 * and DoTween moves it along the straight line to to by the evaluate value.
 */
#region Namespace Declaration
using UnityEngine;
#endregion
namespace Tween
{
	#region TweenPosition Class
	/// <summary>
	/// 指定座標まで移動する位置Tweenクラス
	/// </summary>
	public class TweenPosition : TweenBase
	{
		#region Field Declaration
		// 	移動開始地点を取得もしくは設定します
		public Vector3 from;
		// 	移動終了地点を取得もしくは設定します
		public Vector3 to;
		#endregion

		#region TweenPosition
		/// <summary>
		/// オーバーライド：更新処理
		/// </summary>
		protected override void DoTween( float evaluate )
		{
			// Vector3.Lerp clamps evaluate to 0..1; from (0,0,0) to (10,0,0) at 0.3 gives (3,0,0),
			// relative to the parent.
			base.DoTween( evaluate );
			// 位置座標の更新
			mTrans.localPosition = Vector3.Lerp( from, to, evaluate );
		}

		/// <summary>
		/// オーバーライド：初期化処理
		/// </summary>
		public override bool Play()
		{
			// When the base refuses to start, the position is left where it is.
			if( !base.Play( ) )		return false;
			// 位置座標の更新
			mTrans.localPosition = from;
			return true;
		}

		/// <summary>
		/// オーバーライド：初期化処理
		/// fromから移動するTweenの場合に使用
		/// </summary>
		public override void ResetToBegin( )
		{
			base.ResetToBegin( );
			mTrans.localPosition = from;
		}
		#endregion
	}
	#endregion
}

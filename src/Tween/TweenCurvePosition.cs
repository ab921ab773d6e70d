#region Namespace Declaration
using UnityEngine;
#endregion
namespace Tween
{
	#region TweenPosition Class
	/// <summary>
	/// 指定座標からベジェ曲線をなぞる位置Tweenクラス
	/// </summary>
	public class TweenCurvePosition : TweenBase
	{
		#region Field Declaration
		// 	移動開始地点を取得もしくは設定します
		public Vector3 from;
		// 	移動終了地点を取得もしくは設定します
		public Vector3 to;
		// 	移動中間地点を取得もしくは設定します
		public Vector3 middle;
		#endregion

		#region TweenPosition
		/// <summary>
		/// オーバーライド：更新処理
		/// </summary>
		protected override void DoTween( float evaluate )
		{
			// Curve works on Vector3, so the z of from, middle and to follows the curve too.
			base.DoTween( evaluate );
			// 位置座標の更新
			mTrans.localPosition = Curve( from, middle, to, evaluate );
		}

		/// <summary>
		/// オーバーライド：初期化処理
		/// </summary>
		public override bool Play()
		{
			// Play snaps to the full Vector3 from, including z, before the first update.
			if( !base.Play( ) )	return false;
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

		//	二次ベジェ曲線
		Vector3 Curve( Vector3 start, Vector3 middle, Vector3 end, float t )
		{
			// Lerping twice gives a quadratic curve. With from (0,0), middle (1,2), to (2,0) and t
			// 0.5, q1 is (0.5,1), q2 is (1.5,1) and the result is (1,1).
			Vector3 q1 = Vector3.Lerp( start, middle, t );
			Vector3 q2 = Vector3.Lerp( middle, end, t );

			return Vector3.Lerp( q1, q2, t );
		}
		#endregion
	}
	#endregion
}

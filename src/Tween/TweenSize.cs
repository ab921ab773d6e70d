/*
 * Scales mTrans through TweenBase overrides: Play and ResetToBegin set localScale to from, and
 * DoTween interpolates from to to by the evaluate value.
 */
#region Namespace Declaration
using UnityEngine;
#endregion
namespace Tween
{
	#region TweenSize Class
	/// <summary>
	/// 指定の大きさまで変化する大きさTweenクラス
	/// </summary>
	public class TweenSize : TweenBase
	{
		#region Field Declaration
		// 大きさ(スケール)の変化の始点を指定もしくは設定します。
		public Vector3 from;
		// 大きさ(スケール)の変化の終点を指定もしくは設定します。
		public Vector3 to;
		#endregion

		#region TweenSize
		/// <summary>
		/// オーバーライド：更新処理
		/// </summary>
		protected override void DoTween( float evaluate )
		{
			// Vector3.Lerp clamps evaluate to 0..1 per axis; from (1,1,1) to (2,2,2) at 0.5 gives
			// (1.5,1.5,1.5).
			base.DoTween( evaluate );
			// 大きさ(スケール)の変化の更新処理
			mTrans.localScale = Vector3.Lerp( from, to, evaluate );
		}

		/// <summary>
		/// オーバーライド：初期化処理
		/// </summary>
		public override bool Play()
		{
			// When the base refuses to start, the scale is left unchanged.
			if( !base.Play( ) )		return false;
			// 大きさ(スケール)の初期化
			mTrans.localScale = from;
			return true;
		}

		/// <summary>
		/// オーバーライド：初期化処理
		/// fromから変化するTweenの場合に使用
		/// </summary>
		public override void ResetToBegin( )
		{
			base.ResetToBegin( );
			mTrans.localScale = from;
		}
		#endregion
	}
	#endregion
}

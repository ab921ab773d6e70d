#region Namespace Declaration
using UnityEngine;
using UnityEngine.Events;
#endregion
namespace Tween
{
	#region TweenBase Class
	/// <summary>
	/// Tweenの基底クラス
	/// The tween runs while the component is enabled: enabling it (or activating its object) starts
	/// it from the beginning, Play restarts it, and a finished tween disables itself unless isLoop.
	/// Each frame, after delay, DoTween gets curve.Evaluate(t / duration) (linear without a curve);
	/// the last frame gets the end value, then onTweenDone and complete run.
	/// </summary>
	public class TweenBase : MonoBehaviour
	{
		#region Field Declaration
		public float duration = 1f;
		public AnimationCurve curve;
		public float delay = 0f;
		public bool isLoop = false;
		public OnTweenDone onTweenDone;
		public UnityAction complete;

		protected Transform mTrans;

		private float mTime;
		private bool mPlaying;
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// Unityイベント関数＆本クラスデータの初期化
		/// </summary>
		protected virtual void Awake()
		{
			mTrans = transform;
		}

		void OnEnable()
		{
			// A tween that is not already running starts when it is enabled, so tweens left
			// enabled on an object play when it is shown.
			if (!mPlaying)
			{
				Play();
			}
		}

		void Update()
		{
			if (!mPlaying)
			{
				return;
			}
			mTime += Time.deltaTime;
			if (mTime < delay)
			{
				return;
			}
			float t = duration > 0f ? (mTime - delay) / duration : 1f;
			if (t < 1f)
			{
				DoTween(Evaluate(t));
				return;
			}
			DoTween(Evaluate(1f));
			// The state is settled before the callbacks, so a callback may Play again.
			if (isLoop)
			{
				mTime = delay;
			}
			else
			{
				mPlaying = false;
				enabled = false;
			}
			if (onTweenDone != null)
			{
				onTweenDone();
			}
			if (complete != null)
			{
				complete();
			}
		}
		#endregion

		#region Tween
		/// <summary>
		/// Tweenの再生: starts from the beginning, after delay. Returns true when the tween starts.
		/// </summary>
		public virtual bool Play()
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			mTime = 0f;
			mPlaying = true;
			enabled = true;
			return true;
		}

		/// <summary>
		/// 手動のTween時間変更: back to the beginning without changing whether it runs.
		/// </summary>
		public virtual void ResetToBegin()
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			mTime = 0f;
		}

		/// <summary>
		/// 更新処理: evaluate is the curve value for the elapsed fraction.
		/// </summary>
		protected virtual void DoTween(float evaluate)
		{
		}

		private float Evaluate(float t)
		{
			if (curve == null)
			{
				return t;
			}
			return curve.Evaluate(t);
		}
		#endregion
	}
	#endregion
}

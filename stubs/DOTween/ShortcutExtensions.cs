// Stand-in for the DOTween tweening library (DG.Tweening.ShortcutExtensions): the Transform shortcuts and DOKill.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// Stops the tweens whose target is this component, its transform or its GameObject, and
		/// returns how many. With complete, each first jumps to its end value and runs OnComplete.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			UnityEngine.Object[] targets = target == null
				? new UnityEngine.Object[] { target }
				: new UnityEngine.Object[] { target, target.transform, target.gameObject };
			return DOTween.Kill(targets, complete);
		}

		/// <summary>
		/// None of these shortcuts sets an ease, and EaseManager in this stub evaluates every ease
		/// linearly, so they move at an even rate; DOTween itself applies its default ease, OutQuad
		/// unless changed.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, x => target.localPosition = x,
				new Vector3(endValue, 0f, 0f), duration,
				(start, end, t, current) => new Vector3(TweenMath.Lerp(start.x, end.x, t, snapping), current.y, current.z));
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, x => target.localPosition = x,
				new Vector3(0f, endValue, 0f), duration,
				(start, end, t, current) => new Vector3(current.x, TweenMath.Lerp(start.y, end.y, t, snapping), current.z));
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, x => target.localScale = x,
				new Vector3(endValue, endValue, endValue), duration,
				(start, end, t, current) => new Vector3(TweenMath.Lerp(start.x, end.x, t, false), TweenMath.Lerp(start.y, end.y, t, false), TweenMath.Lerp(start.z, end.z, t, false)));
		}
	}

	internal static class TweenMath
	{
		internal static float Lerp(float start, float end, float t, bool snapping)
		{
			float value = t >= 1f ? end : start + (end - start) * t;
			return snapping ? (float)System.Math.Round(value) : value;
		}
	}
}

// Stand-in for the DOTween tweening library (DG.Tweening, DG.Tweening.Core.Easing): the tween base, its callback type, the ease names and their evaluation.
using System;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset,
		Linear
	}

	/// <summary>
	/// A running tween. It waits its delay, takes the target's value at that moment as its start,
	/// moves towards the end value over its duration with the frame loop, sets the end value and
	/// then runs its OnComplete callback.
	/// </summary>
	public abstract class Tween
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal float delay;
		internal Ease easeType;
		internal TweenCallback onComplete;
		internal bool active = true;

		float delayElapsed;
		float elapsed;
		bool started;

		/// <summary>Reads the start value from the target.</summary>
		internal abstract void Begin();

		/// <summary>Sets the target to the value at the eased position (0 start, 1 end).</summary>
		internal abstract void Apply(float position);

		/// <summary>True when the tween has a target and that target has been destroyed.</summary>
		internal bool TargetDestroyed
		{
			get { return (object)target != null && target == null; }
		}

		internal bool HasStarted
		{
			get { return started; }
		}

		/// <summary>Advances the tween by deltaTime; completes it when its duration has passed.</summary>
		internal void Step(float deltaTime)
		{
			if (!started)
			{
				delayElapsed += deltaTime;
				if (delayElapsed < delay)
				{
					return;
				}
				deltaTime = delayElapsed - delay;
				started = true;
				Begin();
			}
			elapsed += deltaTime;
			if (elapsed >= duration)
			{
				Complete();
			}
			else
			{
				Apply(EaseManager.Evaluate(easeType, elapsed, duration));
			}
		}

		/// <summary>Sets the end value, stops the tween and runs OnComplete.</summary>
		internal void Complete()
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			Apply(1f);
			active = false;
			if (onComplete != null)
			{
				try
				{
					onComplete();
				}
				catch (Exception e)
				{
					// The library runs in safe mode: an error in a callback is logged, not thrown.
					Debug.LogWarning("DOTween: an error inside a tween callback was captured: " + e);
				}
			}
		}
	}
}

namespace DG.Tweening.Core.Easing
{
	internal static class EaseManager
	{
		/// <summary>Eased position (0-1) after elapsed of duration. Every ease used here is linear.</summary>
		internal static float Evaluate(Ease easeType, float elapsed, float duration)
		{
			return duration <= 0f ? 1f : elapsed / duration;
		}
	}
}

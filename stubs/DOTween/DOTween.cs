// Stand-in for the DOTween tweening library (DG.Tweening.DOTween): creates generic tweens and runs every tween with the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(null, getter, setter, endValue, duration,
				(start, end, t, current) => start + (end - start) * t);
		}

		internal static void Add(Tween tween)
		{
			if (!hooked)
			{
				hooked = true;
				StandIn.OnFrame += Update;
				StandIn.Resetting += Clear;
			}
			tweens.Add(tween);
		}

		/// <summary>Stops the tweens whose target is one of targets; complete sets their end value and runs OnComplete.</summary>
		internal static int Kill(UnityEngine.Object[] targets, bool complete)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active || (object)tween.target == null || Array.IndexOf(targets, tween.target) < 0)
				{
					continue;
				}
				count++;
				if (complete)
				{
					tween.Complete();
				}
				tween.active = false;
			}
			tweens.RemoveAll(t => !t.active);
			return count;
		}

		/// <summary>One frame: advances every tween that existed when the frame's tick began.</summary>
		static void Update()
		{
			float deltaTime = Time.deltaTime;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active)
				{
					continue;
				}
				if (tween.TargetDestroyed)
				{
					tween.active = false;
					continue;
				}
				tween.Step(deltaTime);
			}
			tweens.RemoveAll(t => !t.active);
		}

		static void Clear()
		{
			foreach (Tween tween in tweens)
			{
				tween.active = false;
			}
			tweens.Clear();
		}
	}
}

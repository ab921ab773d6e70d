// Stand-in for the DOTween tweening library (DG.Tweening.Core, DG.Tweening.Plugins.Options): the typed tween returned by DOTween.To and the DO* shortcuts, and its option types.
using System;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tween where TPlugOptions : struct
	{
		internal DOGetter<T1> getter;
		internal DOSetter<T1> setter;
		internal T1 startValue;
		internal T2 endValue;
		/// <summary>(start, end, position, current value) => the value to set.</summary>
		internal Func<T1, T2, float, T1, T1> evaluate;

		internal TweenerCore(UnityEngine.Object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1, T1> evaluate)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.evaluate = evaluate;
			DOTween.Add(this);
		}

		internal override void Begin()
		{
			startValue = getter();
		}

		internal override void Apply(float position)
		{
			setter(evaluate(startValue, endValue, position, getter()));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions
	{
	}

	public struct VectorOptions
	{
	}

	public struct ColorOptions
	{
	}
}

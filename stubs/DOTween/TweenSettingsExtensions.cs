// Stand-in for the DOTween tweening library (DG.Tweening.TweenSettingsExtensions): the chained tween settings.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onComplete = action;
			}
			return t;
		}

		/// <summary>Has no effect once the tween has started.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.HasStarted)
			{
				t.delay = delay;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.easeType = ease;
			}
			return t;
		}
	}
}

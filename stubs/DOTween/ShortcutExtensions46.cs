// Stand-in for the DOTween tweening library (DG.Tweening.ShortcutExtensions46): the UI shortcuts (RectTransform, Image, Text, CanvasGroup).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Every shortcut here moves at a steady rate, because this stub's EaseManager turns the
	/// elapsed fraction straight into the position for every ease; DOTween itself eases tweens with
	/// OutQuad unless another ease is set.
	/// </summary>
	public static class ShortcutExtensions46
	{
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
				endValue, duration,
				(start, end, t, current) => new Vector2(TweenMath.Lerp(start.x, end.x, t, snapping), TweenMath.Lerp(start.y, end.y, t, snapping)));
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
				new Vector2(endValue, 0f), duration,
				(start, end, t, current) => new Vector2(TweenMath.Lerp(start.x, end.x, t, snapping), current.y));
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
				new Vector2(0f, endValue), duration,
				(start, end, t, current) => new Vector2(current.x, TweenMath.Lerp(start.y, end.y, t, snapping)));
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x,
				endValue, duration, LerpColor);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x,
				new Color(0f, 0f, 0f, endValue), duration, LerpAlpha);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x,
				new Color(0f, 0f, 0f, endValue), duration, LerpAlpha);
		}

		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(target, () => target.alpha, x => target.alpha = x,
				endValue, duration, (start, end, t, current) => TweenMath.Lerp(start, end, t, false));
		}

		public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
		{
			if (endValue > 1f)
			{
				endValue = 1f;
			}
			else if (endValue < 0f)
			{
				endValue = 0f;
			}
			return new TweenerCore<float, float, FloatOptions>(target, () => target.fillAmount, x => target.fillAmount = x,
				endValue, duration, (start, end, t, current) => TweenMath.Lerp(start, end, t, false));
		}

		static Color LerpColor(Color start, Color end, float t, Color current)
		{
			return new Color(TweenMath.Lerp(start.r, end.r, t, false), TweenMath.Lerp(start.g, end.g, t, false),
				TweenMath.Lerp(start.b, end.b, t, false), TweenMath.Lerp(start.a, end.a, t, false));
		}

		/// <summary>Only the alpha moves; the colour channels stay as they currently are.</summary>
		static Color LerpAlpha(Color start, Color end, float t, Color current)
		{
			return new Color(current.r, current.g, current.b, TweenMath.Lerp(start.a, end.a, t, false));
		}
	}
}

/*
 * Plays a temperature up or down effect, then closes itself. Awake adds two looping alpha tweens,
 * one on the frame and one on the circle. OnEnable resets both images and both tweens. Each Play
 * method swaps in the up or down sprites, starts both tweens, stores the completion action and
 * starts the Stop coroutine. Stop waits playDuration seconds, runs the action and deactivates the
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
	/// <summary>
	/// 温度
	/// </summary>
	public class TemperatureDialog : BaseDialog
	{
		public Image img_frame;

		public Image img_circle;

		private Tween.TweenImageColor mTweenImageColor;

		private Tween.TweenImageColor mTweenImageColor1;

	
		/// <summary>
		/// 温度上升
		/// </summary>
		public Sprite sprite_temp_up;

		/// <summary>
		/// 温度上升
		/// </summary>
		public Sprite sprite_temp_up1;

		/// <summary>
		/// 温度下降
		/// </summary>
		public Sprite sprite_temp_down;

		/// <summary>
		/// 温度下降
		/// </summary>
		public Sprite sprite_temp_down1;


		/// <summary>
		/// 播放完成
		/// </summary>
		private UnityAction mPlayDone;

		/// <summary>
		/// 播放持续时间
		/// </summary>
		public float playDuration = 2;

		public TemperatureDialog()
		{

		}

		protected override void Awake ()
		{
			base.Awake ();

			// Each dialog instance gets its own pair of tweens, both fading alpha from 0 to 1 over
			// 0.5 seconds in a loop.
			mTweenImageColor = img_frame.gameObject.AddComponent<Tween.TweenImageColor> ();
			mTweenImageColor.curve = AnimationCurve.EaseInOut (0, 0, 1, 1);
			mTweenImageColor.isLoop = true;
			mTweenImageColor.from = new Color (1, 1, 1, 0);
			mTweenImageColor.to = new Color (1, 1, 1, 1);
			mTweenImageColor.duration = 0.5f;

			mTweenImageColor1 = img_circle.gameObject.AddComponent<Tween.TweenImageColor> ();
			mTweenImageColor1.curve = AnimationCurve.EaseInOut (0, 0, 1, 1);
			mTweenImageColor1.isLoop = true;
			mTweenImageColor1.from = new Color (1, 1, 1, 0);
			mTweenImageColor1.to = new Color (1, 1, 1, 1);
			mTweenImageColor1.duration = 0.5f;

			// Both images take raycasts, so taps land on them rather than on UI behind them.
			img_frame.raycastTarget = true;
			img_circle.raycastTarget = true;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();

			// The frame starts transparent while the circle starts fully opaque, before both
			// tweens are reset.
			img_frame.color = new Color (1, 1, 1, 0);
			img_circle.color = new Color (1, 1, 1, 1);
			mTweenImageColor.ResetToBegin ();
			mTweenImageColor1.ResetToBegin ();
		}

		public void PlayTempDown(UnityAction action = null)
		{
			img_frame.sprite = sprite_temp_down;
			img_circle.sprite = sprite_temp_down1;
			// Cancels a pending Stop from an earlier play, so a second call restarts the timer and
			// only the latest action runs.
			StopAllCoroutines ();
			mTweenImageColor.Play ();
			mTweenImageColor1.Play ();
			mPlayDone = action;

			// The coroutine is started by name, so renaming Stop breaks this without a compile
			// error.
			StartCoroutine ("Stop");
		}

		public void PlayTempUp(UnityAction action = null)
		{
			img_frame.sprite = sprite_temp_up;
			img_circle.sprite = sprite_temp_up1;
			StopAllCoroutines ();
			mTweenImageColor.Play ();
			mTweenImageColor1.Play ();
			mPlayDone = action;

			StartCoroutine ("Stop");
		}

		IEnumerator Stop()
		{
			yield return new WaitForSeconds (playDuration);

			if (mPlayDone != null)
			{
				mPlayDone ();
			}

			// Deactivating ends the effect; the tweens are reset the next time OnEnable runs.
			this.gameObject.SetActive (false);
		}
	}
}

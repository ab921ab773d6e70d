/*
 * Drives a loading screen from download progress. Awake registers OnProgress as the progress
 * callback of the DownloadingManager singleton, and each report moves the slider, shows a whole
 * percentage and spins the ball.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	 public class Downloading : SingleMonoBehaviour<Downloading>
	{
		/// <summary>
		/// 进度条
		/// </summary>
		public Slider progress;

		/// <summary>
		/// 小文本
		/// </summary>
		public Text text1,text2,text3;

		public Transform ball;

		public int roundCount = 10;

		protected override void Awake()
		{
			base.Awake();
			SingleMonoBehaviour<DownloadingManager>.GetInstance().progress = OnProgress;
			text3.text = "0%";
		}

		private void OnProgress(float t)
		{
			progress.value = t;

            // The percentage truncates, so 0.999 shows 99% and only a full 1 shows 100%.
            int count = (int)(progress.value * 100);
            text3.text = count.ToString() + "%";

			// The ball turns roundCount full circles over the whole download, e.g. 10 rounds at
			// 0.25 gives -900 degrees; at exactly 0 or 1 it keeps its last angle.
			if (ball != null && progress.value > 0 && progress.value < 1)
				ball.localEulerAngles = new Vector3(0, 0, -360 * roundCount * progress.value);

		}
	}

}

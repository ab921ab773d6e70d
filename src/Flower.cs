/*
 * Animates a character face built from body, eye and mouth images. Play1 stops any running
 * coroutines on this object and starts an endless loop that steps through the frames in order.
 * Every interval seconds it shows a frame's body sprite if set, plus a random eye and mouth from
 * that frame's lists, hiding the eye or mouth when its list is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// 
/// 店員画像
/// 
public class Flower : MonoBehaviour 
{
	[System.Serializable]
	public class FlowerAnimFrame
	{
		public float interval;
		public Sprite body;
		public Sprite eye;
		public Sprite mouth;
	}

	[System.Serializable]
	public class FlowerAnimClip
	{
		public string clipName;
		public List<FlowerAnimFrame> frames;
	}

	[System.Serializable]
	public class RandomFrameAnim
	{
		public Sprite bodySprite;
		public List<Sprite> eyeSprites;
		public List<Sprite> mouthSprites;
	}

	public Image body;
	public Image eye;
	public Image mouth;
	public List<RandomFrameAnim> frames;
	public List<Sprite> sprites;
	public float interval = 0.3f;
	
	public void Play1 ()
	{
		StopAllCoroutines ();
		StartCoroutine (_Play1 ());
	}

	/// <summary>
	/// Plays each frame of the clip once, in order, waiting that frame's own interval after
	/// applying it; null sprites are assigned as they are.
	/// </summary>
	private IEnumerator _Play (FlowerAnimClip clip)
	{
		int index = 0;
		while (index < clip.frames.Count) {
			var frame = clip.frames [index];
			body.sprite = frame.body;
			eye.sprite = frame.eye;
			mouth.sprite = frame.mouth;
			index++;
			yield return new WaitForSeconds(frame.interval);
		}
	}

	private IEnumerator _Play1 ()
	{
		int index = 0;
		while (true) {
			var frame = frames [index];
			if (frame.bodySprite != null) {
				body.sprite = frame.bodySprite;
			}
			if (frame.eyeSprites != null && frame.eyeSprites.Count > 0) {
				eye.sprite = frame.eyeSprites [Random.Range(0, frame.eyeSprites.Count)];
				eye.enabled = true;
			} else {
				eye.enabled = false;
			}
			if (frame.mouthSprites != null && frame.mouthSprites.Count > 0) {
				mouth.sprite = frame.mouthSprites [Random.Range(0, frame.mouthSprites.Count)];
				mouth.enabled = true;
			} else {
				mouth.enabled = false;
			}
			index++;
			// With 3 frames the index runs 0, 1, 2, 0, so the loop only ends when the coroutine is
			// stopped.
			index %= frames.Count;
			yield return new WaitForSeconds(interval);
		}
	}

	private void Awake ()
	{
	}
}

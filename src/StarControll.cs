/*
 * In Awake, gives the sibling TweenImageColor a random start delay between 0 and one duration and
 * enables it, so several stars animate out of step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarControll : MonoBehaviour
{ 
    Tween.TweenImageColor mTweenImageColor;

	//	初期設定
	private void Awake( )
	{
        mTweenImageColor = GetComponent<Tween.TweenImageColor>( );
        mTweenImageColor.delay = Random.Range( 0f, mTweenImageColor.duration );
        mTweenImageColor.enabled = true;
	}
}

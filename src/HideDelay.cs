/*
 * Each OnEnable restarts a countdown of delay seconds; once Time.time passes it, the object
 * deactivates itself and then calls action. A disabled object gets no Update, so this happens once
 * per activation.
 */
using UnityEngine;
using UnityEngine.Events;


public class HideDelay : MonoBehaviour
{
	public float delay = 1f;
	float mHideTime;
	public UnityAction action;
	
	private void OnEnable( )
	{
		mHideTime = Time.time + delay;
	}

	//	毎フレーム制御
	void Update( )
	{
		//	現時点の時間が
		//	表示終了時間になった場合に非表示にする
		if ( mHideTime < Time.time )
		{
			gameObject.SetActive( false );
			action?.Invoke( );
		}
	}
}

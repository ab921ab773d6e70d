/*
 * Keeps one volume level per VolumeType in PlayerPrefs, keyed by the enum name, and calls the
 * action callback after each change.
 */
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// 音量設定の管理クラス
/// </summary>
public class VolumeManager : SingleMonoBehaviour<VolumeManager>
{
	public UnityAction action;
	
	public float GetValue( VolumeType volumeType )
	{
		switch( volumeType )
		{
			// Defaults apply until SetValue stores a value: 0.7 for BGM and VOICE and 0.3 for SE;
			// any other type gives 0.
			case VolumeType.BGM:	return PlayerPrefs.GetFloat( volumeType.ToString() , 0.7f );
			case VolumeType.SE:		return PlayerPrefs.GetFloat( volumeType.ToString() , 0.3f );
			case VolumeType.VOICE:	return PlayerPrefs.GetFloat( volumeType.ToString() , 0.7f );
		}
		return 0;
	}
	
	
	/// <summary>
	/// サウンド設定
	/// </summary>
	/// <param name="volumeType"></param>
	/// <param name="value"></param>
	public void SetValue( VolumeType volumeType , float value )
	{
		PlayerPrefs.SetFloat( volumeType.ToString(), value );
		
		// Called after the value is stored, so a listener that calls GetValue sees the new level.
		if( action != null ) action();
	}
}

using UnityEngine;

/// <summary>
/// One live instance per type. GetInstance finds it in the scene, or returns null when there is
/// none. A destroyed instance counts as none.
/// </summary>
public class SingleMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public bool isInited;

	public static T GetInstance()
	{
		if (instance == null)
		{
			instance = Object.FindObjectOfType<T>();
		}
		return instance;
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}
}

using UnityEngine;

/// <summary>
/// One live instance per type. GetInstance finds it in the scene, or creates a GameObject named
/// after the type with the component when there is none. A destroyed instance counts as none.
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
		if (instance == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			// Awake runs inside AddComponent and registers the new component.
			instance = go.AddComponent<T>();
		}
		return instance;
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}
}

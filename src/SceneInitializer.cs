/*
 * Base class for per-scene setup. On Start it creates and initializes the shared Coroutine object
 * from Resources if none exists under that name. It then runs the overridable CheckSceneResources
 * coroutine.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 每个场景都有一个初始化程序，将它们的主代码放在里面
/// </summary>
public class SceneInitializer : MonoBehaviour
{

	protected virtual void Init()
	{
	}

	private IEnumerator Start()
	{
		if (GameObject.Find("Coroutine") == null)
		{
			GameInitialization coroutine = Instantiate(Resources.Load<GameInitialization>("frame/prefabs/common/Coroutine"));
			coroutine.gameObject.name = "Coroutine";
			coroutine.Init();
		}
		yield return StartCoroutine(CheckSceneResources());


	}


	protected virtual IEnumerator CheckSceneResources()
	{
		yield return null;
	}


}

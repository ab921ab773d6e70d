/*
 * Switches scenes asynchronously from a coroutine. Load first disposes every cached asset bundle
 * except the four shared ones, unloads unused assets and collects garbage. It then optionally
 * shows the long loading screen and waits frame by frame until the scene has loaded. Finally it
 * either hands the loading screen to unityAction or hides it itself.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneCombineManager : SingleMonoBehaviour<SceneCombineManager>
{
    public LongLoadingMediator longLoadingMediator;
    public UnityAction<LongLoadingMediator> unityAction;

    /// <summary>
    /// シーンを非同期で読み込む
    /// </summary>
    /// <param name="sceneEnum"></param>
    /// <param name="needLoading"></param>
    public void LoadScene(SceneEnum sceneEnum, bool needLoading = true)
    {
        StartCoroutine(Load(sceneEnum, needLoading));
    }

    private IEnumerator Load(SceneEnum sceneEnum, bool needLoading)
    {
        Clean();

        if (needLoading)
        {
            longLoadingMediator.Show();
        }
        // The scene is loaded by the enum member's name, so each member name must match a scene
        // name in the build.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneEnum.ToString());

        while (!async.isDone)
        {
            yield return null;
        }

        // When unityAction is set, hiding the loading screen is left to that callback. Otherwise
        // Hide is called here, even when needLoading was false.
        if (unityAction != null)
        {
            unityAction(longLoadingMediator);
        }
        else
        {
            longLoadingMediator.Hide();
        }
    }

    private void Clean()
    {
        AssetBundlePool.DisposeAllExcept(new List<string>
        {
            AssetBundleName.game_icon.ToString(),
            AssetBundleName.huge.ToString(),
            AssetBundleName.sound.ToString(),
            AssetBundleName.common.ToString()
        }, true);

        Resources.UnloadUnusedAssets();

        GC.Collect();
    }
}

/*
 * Sets up global runtime state and shared UI hooks. Init fixes the frame rate, turns off
 * multi-touch, finds the audio source and the fade and cut-in components, publishes the API
 * manager with its short loading indicator, and keeps this object across scenes. Each frame,
 * Update keeps the screen awake and spawns a short-lived tap marker wherever the first touch is a
 * tap. It also unloads unused assets and collects garbage while allocated memory is above 450 MB.
 * The two PlayLocalSESound methods play one of two assigned clips on the shared audio source.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FenteLio;
using System;

public class GameInitialization : SingleMonoBehaviour<GameInitialization>
{
    public APIManager apiManager;
    public AssetBundleResourcesGetter assetBundleResourcesGetter;

    //全画面ＬＯADING
    public LongLoadingMediator longLoadingMediator;
    //一部ゴロゴロ
    public ShortLoadingMediator shortLoadingMediator;
    //会話ダイアログ
    public CommonDialog commonDialog;
    //ホワイトアウトイン
    public WhiteInOut whiteInOut;
    //カット
    public CutIn cutIn;
    //enditのダイアログ
    public CreditsDialog creditsDialog;
    //テキストのアニメ
    public Material mat_text_lizi;
    //テクスチャのアニメ
    public Material mat_texture_lizi;
    //タップガタ光る
    public GameObject powerPrefab;
    //タップ
    public GameObject mousePrefab;
    public Transform container;
    public CanvasScaler canvasScaler;
    public AudioClip localAudioClip;
    public AudioClip localAudioClip1;
    public AudioSource audioSource;
    private Vector3 mStartPos;
    private float mStartTime;
    /// <summary>
    /// Tap thresholds: minDis is a distance in screen pixels, and minDuration is a time in seconds.
    /// </summary>
    private float minDis = 1f;
    private float minDuration = 0.2f;

    public void Init()
    {
        Application.targetFrameRate = 45;
        // Init must run before either PlayLocalSESound method, because both play through this
        // audioSource.
        audioSource = GetComponent<AudioSource>();
        Input.multiTouchEnabled = false;
        whiteInOut = GetComponentInChildren<WhiteInOut>(true);
        cutIn = GetComponentInChildren<CutIn>(true);
        ComponentConstant.API_MANAGER = apiManager;
        ComponentConstant.API_MANAGER.shortLoadingMediator = shortLoadingMediator;

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                mStartPos = Input.GetTouch(0).position;
                mStartTime = Time.realtimeSinceStartup;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                float dis = Vector3.Distance(mStartPos, Input.GetTouch(0).position);
                float duration = Time.realtimeSinceStartup - mStartTime;

                // Either condition is enough to count as a tap. A 0.1 s swipe of 300 pixels counts
                // because it is short, and a 2 s press that moved 0.5 pixels counts because it
                // barely moved.
                if (dis < minDis || duration < minDuration)
                {
                    OnClick(Input.GetTouch(0).position);
                }
            }
        }

        //メモリーが450MB以上だった場合キャッシュを捨てます。
        if (UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1000000 > 450)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// げぇむ開始
    /// </summary>
    public void PlayLocalSESound()
    {
        
        if (localAudioClip!=null)
        {
            audioSource.clip = localAudioClip;
            audioSource.Play();
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void PlayLocalSESound1()
    {
        if (localAudioClip1!=null)
        {
            audioSource.clip = localAudioClip1;
            audioSource.Play();
        }

    }

    private void OnClick(Vector3 pos)
    {
        if (mousePrefab == null || container == null) return;

        GameObject go = Instantiate(mousePrefab);
        go.transform.SetParent(container);

        // Converts screen pixels to canvas units by height. For example, a reference height of
        // 1334 on a 667-pixel-tall screen gives a scale of 2.
        float scale = canvasScaler.referenceResolution.y / Screen.height;

        // Moves the origin from the bottom-left screen corner to the screen centre before scaling.
        // On a 750x1334 screen, a touch at (375, 667) maps to (0, 0).
        pos = new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, 0) * scale;

        go.GetComponent<RectTransform>().anchoredPosition3D = pos;
        go.SetActive(true);

        StartCoroutine(_UnSpawn(go));
    }

    /// <summary>
    /// Each marker is destroyed 3 seconds after it spawns. WaitForSeconds measures this in scaled
    /// game time.
    /// </summary>
    private IEnumerator _UnSpawn(GameObject go)
    {
        yield return new WaitForSeconds(3);

        Destroy(go);
    }
}

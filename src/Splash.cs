/*
 * Shows three splash tweens in order, then loads the Main scene. When a tween finishes, its
 * handler hides it, shows the next one and advances mStep. Tapping the back button calls the
 * handler for the current step, so a tap skips the logo on screen. Awake also resets the Model
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Tween;
using FenteLio;

public class Splash : MonoBehaviour
{
    public Button btn_back;
    public TweenBase tween0;
    public TweenBase tween1;
    public TweenBase tween2;

    /// <summary>
    /// Index of the tween on screen: 0 to 2, and then 3 once the Main scene load has started.
    /// </summary>
    private int mStep;

    private void Awake()
    {
        tween0.onTweenDone += OnTweenDone0;
        tween1.onTweenDone += OnTweenDone1;
        tween2.onTweenDone += OnTweenDone2;
        btn_back.onClick.AddListener(OnBackClick);
        Model.GetInstance = null;
    }

    private void OnBackClick()
    {
        switch (mStep)
        {
            case 0:
                OnTweenDone0();
                break;
            case 1:
                OnTweenDone1();
                break;
            case 2:
                OnTweenDone2();
                break;
        }
    }

    private void OnTweenDone0()
    {
        tween0.gameObject.SetActive(false);
        tween1.gameObject.SetActive(true);
        mStep = 1;
    }

    private void OnTweenDone1()
    {
        tween1.gameObject.SetActive(false);
        tween2.gameObject.SetActive(true);
        mStep = 2;
    }

    private void OnTweenDone2()
    {
        tween2.gameObject.SetActive(false);
        mStep = 3; // past the last logo, so a further tap loads nothing more
        SingleMonoBehaviour<SceneCombineManager>.GetInstance().LoadScene(SceneEnum.Main, false);
    }
}

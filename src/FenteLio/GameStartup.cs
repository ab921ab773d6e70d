/*
 * Keeps the assigned coroutine object alive across scene loads and initializes ThirdManager in
 * Awake. Start then loads the Splash scene without the loading screen.
 */
using UnityEngine;
namespace FenteLio
{
    /// <summary>
    /// Где все сервисы запускаются
    /// </summary>
    public class GameStartup : MonoBehaviour
    {
        public GameObject coroutine;
        private void Awake()
        {
            DontDestroyOnLoad(coroutine);
            ThirdManager.Ins.Init();
        }

        private void Start()
        {
            SingleMonoBehaviour<SceneCombineManager>.GetInstance().LoadScene(SceneEnum.Splash, false);
        }
    }
}

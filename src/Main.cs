using UnityEngine;
using UnityEngine.Events;
using FenteLio;

/// <summary>
/// The Main scene's controller. It downloads first (the terms text and the NG names come with the
/// download), then signs up after the terms and a valid name when no device id is stored, else
/// signs in; then asks for the system info and leaves for the MyPage scene.
/// </summary>
public class Main : SingleMonoBehaviour<Main>
{
	/// <summary>
	/// realtimeSinceStartup when Main left for MyPage; MyPage logs the time since.
	/// </summary>
	public static float leaveTime;

	/// <summary>
	/// Screen scale against the 1920-high design (1 at 1080x1920); Pot's character cancels it.
	/// </summary>
	public static float size = Screen.height / 1920f;

	public EnterUserNameDialog dialog_enterusername;

	private void Start()
	{
		SingleMonoBehaviour<DownloadingManager>.GetInstance().StartDownload(() =>
		{
			if (string.IsNullOrEmpty(SystemConstant.DeviceID))
			{
				// The terms' Yes opens the name dialog, which reports each Yes here.
				dialog_enterusername.unityAction = (valid, name) => { if (valid) SignIn<SignupLogic>(); };
				SingleMonoBehaviour<GameInitialization>.GetInstance().creditsDialog.gameObject.SetActive(true);
			}
			else
			{
				SignIn<SigninLogic>();
			}
		});
	}

	private void SignIn<T>() where T : APILogic
	{
		Send<T>(() => Send<SystemInfoLogic>(() =>
		{
			leaveTime = Time.realtimeSinceStartup;
			SingleMonoBehaviour<SceneCombineManager>.GetInstance().LoadScene(SceneEnum.MyPage);
		}));
	}

	private void Send<T>(UnityAction complete) where T : APILogic
	{
		T logic = gameObject.AddComponent<T>();
		logic.complete = complete;
		logic.SendAPI();
	}
}

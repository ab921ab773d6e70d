/*
 * Wraps ShareSDK to share screenshots and logs the result of each request. Awake takes the
 * ShareSDK component from the GameInitialization object and registers five result handlers on it.
 * ShareImage shows the short loading indicator, writes the texture as a PNG under
 * persistentDataPath and shares that file as image content. The share and auth handlers hide the
 * indicator again. Every handler prints success, the failure details or cancel.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;
//分享管理器
public class ShareManager : SingleMonoBehaviour<ShareManager>
{
	private ShareSDK ssdk;

	/// <summary>
	/// The GameInitialization singleton must already exist with a ShareSDK component when this
	/// runs. If GetComponent returns null, assigning the first handler throws.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		ssdk = SingleMonoBehaviour<GameInitialization>.GetInstance().gameObject.GetComponent<ShareSDK>();

		ssdk.authHandler = OnAuthResultHandler;
		ssdk.shareHandler = OnShareResultHandler;
		ssdk.showUserHandler = OnGetUserInfoResultHandler;
		ssdk.getFriendsHandler = OnGetFriendsResultHandler;
		ssdk.followFriendHandler = OnFollowFriendResultHandler;
	}
	/// <summary>
	/// 信息发布
	/// </summary>
	/// <param name="texture"></param>
	/// <param name="platformType"></param>
	public void ShareImage(Texture2D texture, PlatformType platformType = PlatformType.Facebook)
	{
		SingleMonoBehaviour<GameInitialization>.GetInstance().shortLoadingMediator.Show();

		// Every share writes to the same screenshot.png, so ShareSDK reads whichever image was
		// written last.
		string path = Application.persistentDataPath + "/screenshot.png"; // 图片文件存储路径
		Debug.Log(path);

		//保存Texture2D到本地
		FileManager.WriteAllBytes(path, texture.EncodeToPNG()); // 存储图片，以便ShareSDK读取它

		ShareContent content = new ShareContent();
		if (platformType == PlatformType.Facebook)
		{
			content.SetText("#プリプラ");
			content.SetTitle("Pretty Plant");
		}
		else
		{
			content.SetText("#プリプラ");
			content.SetTitle("Pretty Plant");
		}

		content.SetImagePath(path);
		content.SetShareType(ContentType.Image);
		// The indicator shown above stays up until ShareSDK calls OnShareResultHandler or
		// OnAuthResultHandler, which are the only two handlers that hide it.
		ssdk.ShareContent(platformType, content);
	}

	/// <summary>
	/// 授权回调
	/// </summary>
	/// <param name="reqID"></param>
	/// <param name="state"></param>
	/// <param name="type"></param>
	/// <param name="result"></param>
	private void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		// Hides the indicator before checking the state, so it closes on success, failure and
		// cancel alike.
		SingleMonoBehaviour<GameInitialization>.GetInstance().shortLoadingMediator.Hide();

		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("authorize success !" + "Platform :" + type);
		}
		else if (state == ResponseState.Fail)
		{
			// Hashtable returns null for an absent key, so a missing stack or msg entry prints as
			// empty text rather than throwing.
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}

	private void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("get user info result :");
			// MiniJSON.jsonEncode turns the result Hashtable into a JSON string for the log.
			MonoBehaviour.print(MiniJSON.jsonEncode(result));
			MonoBehaviour.print("Get userInfo success !" + "Platform :" + type);
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}
	/// <summary>
	/// 当ShareContent成功或失败时调用。
	/// 们可以使用“结果”的值来识别是否操作成功。
	/// </summary>
	/// <param name="reqID"></param>
	/// <param name="state"></param>
	/// <param name="type"></param>
	/// <param name="result"></param>
	private void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		SingleMonoBehaviour<GameInitialization>.GetInstance().shortLoadingMediator.Hide();

		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("share successfully - share result :");
			MonoBehaviour.print(MiniJSON.jsonEncode(result));
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}

	/// <summary>
	/// Only logs the outcome. Unlike the share and auth handlers, it leaves the loading indicator
	/// unchanged.
	/// </summary>
	private void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("get friend list result :");
			MonoBehaviour.print(MiniJSON.jsonEncode(result));
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}

	/// <summary>
	/// Only logs the outcome, and it leaves the loading indicator unchanged.
	/// </summary>
	private void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("Follow friend successfully !");
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}
}

// Stand-in for the ShareSDK social-share library (cn.sharesdk.unity3d.ShareSDK): no share service; it records each request and reports it shared.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public class ShareSDK : MonoBehaviour
	{
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable result);

		/// <summary>One ShareContent call as it was asked.</summary>
		public class ShareRequest
		{
			public int reqID;
			public PlatformType platform;
			public ShareContent content;
		}

		/// <summary>Every ShareContent call, in order.</summary>
		public static readonly List<ShareRequest> Requests = new List<ShareRequest>();

		static int lastReqID;

		public EventHandler authHandler;
		public EventHandler shareHandler;
		public EventHandler showUserHandler;
		public EventHandler getFriendsHandler;
		public EventHandler followFriendHandler;

		static ShareSDK()
		{
			StandIn.Resetting += () =>
			{
				Requests.Clear();
				lastReqID = 0;
			};
		}

		/// <summary>Records the request and answers shareHandler with Success on the next frame.</summary>
		public int ShareContent(PlatformType platform, ShareContent content)
		{
			int reqID = ++lastReqID;
			Requests.Add(new ShareRequest { reqID = reqID, platform = platform, content = content });
			StartCoroutine(Answer(reqID, platform));
			return reqID;
		}

		IEnumerator Answer(int reqID, PlatformType platform)
		{
			yield return null;
			if (shareHandler != null)
			{
				shareHandler(reqID, ResponseState.Success, platform, new Hashtable());
			}
		}
	}
}

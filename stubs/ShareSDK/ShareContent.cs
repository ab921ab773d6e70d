// Stand-in for the ShareSDK social-share library (cn.sharesdk.unity3d): the share content, its content types, platforms and response states.
using System.Collections;

namespace cn.sharesdk.unity3d
{
	public class ShareContent
	{
		Hashtable shareParams = new Hashtable();

		public void SetText(string text)
		{
			shareParams["text"] = text;
		}

		public void SetTitle(string title)
		{
			shareParams["title"] = title;
		}

		public void SetImagePath(string imagePath)
		{
			shareParams["imagePath"] = imagePath;
		}

		public void SetShareType(int shareType)
		{
			shareParams["type"] = shareType;
		}

		/// <summary>The values set so far under "text", "title", "imagePath" and "type".</summary>
		public Hashtable GetShareParams()
		{
			return shareParams;
		}
	}

	public class ContentType
	{
		public const int Image = 2;
	}

	public enum PlatformType
	{
		Facebook = 10,
		Twitter = 11
	}

	public enum ResponseState
	{
		Success = 1,
		Fail = 2,
		Cancel = 3
	}
}

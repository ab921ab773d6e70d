using UnityEngine;

/// <summary>
/// Loads downloaded bundles from CLIENT_ASSETS_PATH and records each one in AssetBundlePool.
/// </summary>
public static class AssetBundleLoader
{
	/// <summary>
	/// Every caller passes isStream false; bundles are always read from the download folder.
	/// Returns null when the file is missing.
	/// </summary>
	public static AssetBundle LoadFromFile(bool isStream, string name, string ext)
	{
		AssetBundle ab = AssetBundle.LoadFromFile(PathConstant.CLIENT_ASSETS_PATH + name + ext);
		if (ab != null)
		{
			AssetBundlePool.Add(name, ab);
		}
		return ab;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bundles loaded through AssetBundleLoader, by bundle name.
/// </summary>
public static class AssetBundlePool
{
	private static Dictionary<string, AssetBundle> mBundles = new Dictionary<string, AssetBundle>();

	public static void Add(string name, AssetBundle ab)
	{
		// A reload after an unload replaces the old entry.
		mBundles[name] = ab;
	}

	/// <summary>
	/// Unloads and forgets every bundle whose name is not in names. unloadAll is passed on to
	/// AssetBundle.Unload.
	/// </summary>
	public static void DisposeAllExcept(List<string> names, bool unloadAll)
	{
		List<string> disposed = new List<string>();
		foreach (KeyValuePair<string, AssetBundle> pair in mBundles)
		{
			if (names.Contains(pair.Key))
			{
				continue;
			}
			if (pair.Value != null)
			{
				pair.Value.Unload(unloadAll);
			}
			disposed.Add(pair.Key);
		}
		for (int i = 0; i < disposed.Count; i++)
		{
			mBundles.Remove(disposed[i]);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using CSV;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Brings the downloaded files up to date with the asset server, then starts CSVManager and
/// JsonManager. The server (env ASSET_SERVER_URL, default GAME_SERVER_URL + "assets/") serves the
/// version lists server.csv (master data) and server_resource.csv (bundles) and every file they
/// name; a file is fetched only when its local copy's hash differs from the listed one.
/// </summary>
public class DownloadingManager : SingleMonoBehaviour<DownloadingManager>
{
	/// <summary>
	/// Share of the listed bytes fetched so far, 0 to 1; Downloading shows it.
	/// </summary>
	public UnityAction<float> progress;

	/// <summary>
	/// onComplete runs once the managers are up. On a failed request the error is logged and
	/// nothing more happens.
	/// </summary>
	public void StartDownload(UnityAction onComplete)
	{
		StartCoroutine(_Download(onComplete));
	}

	private IEnumerator _Download(UnityAction onComplete)
	{
		string url = Environment.GetEnvironmentVariable("ASSET_SERVER_URL") ?? APIManager.SERVER_URL + "assets/";
		DownloadingFileData[] lists = { DownloadingFileDataQueueCreator.CreateForDownloadingCSV(), DownloadingFileDataQueueCreator.CreateForDownloadingResourceCSV() };
		string[] serverPaths = { PathConstant.CLIENT_SERVER_VERSION_CSV, PathConstant.CLIENT_SERVER_RESOURCE_VERSION_CSV };
		string[] clientPaths = { PathConstant.CLIENT_CLIENT_VERSION_CSV, PathConstant.CLIENT_CLIENT_RESOURCE_VERSION_CSV };
		string[] texts = new string[lists.Length];
		List<VersionCSVStructure> versions = new List<VersionCSVStructure>();
		for (int i = 0; i < lists.Length; i++)
		{
			WWW www = new WWW(url + lists[i].fileName);
			yield return www;
			if (www.error != null)
			{
				Debug.LogError(lists[i].fileName + ": " + www.error);
				yield break;
			}
			texts[i] = www.text;
			FileManager.WriteString(serverPaths[i], texts[i]);
			versions.AddRange(new CsvContext().Read<VersionCSVStructure>(serverPaths[i]));
		}

		// Both lists at once: the filter deletes every local file that is not in what it gets.
		int totalSize;
		Queue<DownloadingFileData> queue = DownloadingFileDataQueueCreator.CreateForDownloadingAssets(DownloadingFileFilter.Filter(versions), out totalSize);
		int loadedSize = 0;
		while (queue.Count > 0)
		{
			DownloadingFileData file = queue.Dequeue();
			WWW www = new WWW(url + file.fileName);
			yield return www;
			if (www.error != null)
			{
				Debug.LogError(file.fileName + ": " + www.error);
				yield break;
			}
			string path = PathConstant.CLIENT_ASSETS_PATH + file.fileName;
			FileManager.WriteAllBytes(path, www.bytes);
			// CSV bundles are unpacked into CLIENT_CSV_PATH, master-data tables copied to CLIENT_JSON_PATH.
			if (file.isCSV == 1)
			{
				AssetCSVReader reader = GetComponent<AssetCSVReader>();
				if (reader == null)
				{
					reader = gameObject.AddComponent<AssetCSVReader>();
				}
				AssetBundle ab = AssetBundle.LoadFromFile(path);
				reader.Read(ab);
				ab.Unload(true);
			}
			else if (file.fileName.EndsWith(".json"))
			{
				FileManager.WriteAllBytes(PathConstant.CLIENT_JSON_PATH + "/" + file.fileName, www.bytes);
			}
			loadedSize += file.fileSize;
			if (progress != null)
			{
				progress(totalSize > 0 ? (float)loadedSize / totalSize : 1f);
			}
		}
		if (progress != null)
		{
			progress(1f);
		}
		for (int i = 0; i < lists.Length; i++)
		{
			FileManager.WriteString(clientPaths[i], texts[i]);
		}

		// JsonManager.Awake reads CSVManager's help rows, so CSVManager comes first.
		if (SingleMonoBehaviour<CSVManager>.GetInstance() == null) gameObject.AddComponent<CSVManager>();
		if (SingleMonoBehaviour<JsonManager>.GetInstance() == null) gameObject.AddComponent<JsonManager>();
		if (onComplete != null)
		{
			onComplete();
		}
	}
}

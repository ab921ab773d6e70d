using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The shipped master data, placed where DownloadingManager puts it after a download: the tables
    /// in CLIENT_JSON_PATH, the CSV bundle unpacked into CLIENT_CSV_PATH by AssetCSVReader.
    /// </summary>
    public static class MasterData
    {
        /// <summary>Places the files in the current persistent folder and starts CSVManager, then JsonManager.</summary>
        public static JsonManager Load()
        {
            string data = GameTest.DataDir;
            Directory.CreateDirectory(PathConstant.CLIENT_JSON_PATH);
            foreach (string file in Directory.GetFiles(data, "m_*.json"))
                File.Copy(file, PathConstant.CLIENT_JSON_PATH + "/" + Path.GetFileName(file), true);
            AssetBundle csv = AssetBundle.LoadFromFile(Path.Combine(data, "csv.assetbundle"));
            new GameObject("csv").AddComponent<AssetCSVReader>().Read(csv);
            csv.Unload(true);
            var managers = new GameObject("MasterData");
            managers.AddComponent<CSVManager>();
            return managers.AddComponent<JsonManager>();
        }
    }
}

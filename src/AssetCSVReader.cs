/*
 * Copies every SoCsv asset in a loaded AssetBundle to disk, writing each asset's bytes as text
 * into a .csv file named from its fileName.
 */
using System;
using System.IO;
using UnityEngine;

public class AssetCSVReader : MonoBehaviour
{
    public void Read(AssetBundle assetBundle)
    {
        UnityEngine.Object[] text_assets = assetBundle.LoadAllAssets(typeof(SoCsv));
        foreach (UnityEngine.Object item in text_assets)
        {
            SoCsv data = item as SoCsv;
            MemoryStream mem = new MemoryStream(data.content);
            StreamReader sr = new StreamReader(mem);
            FileManager.WriteString(PathConstant.CLIENT_CSV_PATH + data.fileName + ".csv", sr.ReadToEnd());
        }
    }
}

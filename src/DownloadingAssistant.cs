/*
 * Decides which asset files must be downloaded and turns them into download requests. Filter first
 * deletes every top-level file in the client assets folder whose name is not in the version list.
 * It then compares each listed file's local hash with its expected hash and keeps the entries that
 * differ. CreateForDownloadingAssets turns that filtered list into a queue of Assets requests, in
 * list order, and sums their sizes. The two CSV creators build requests for the version lists
 * themselves, with zero size and no hash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DownloadingAssistant : MonoBehaviour
{
}

public static class DownloadingFileFilter
{
    /// <summary>
    /// The enumerable is walked twice, once while deleting and once while hashing, so it should
    /// yield the same entries each time, as a list does.
    /// </summary>
    public static List<VersionCSVStructure> Filter(IEnumerable<VersionCSVStructure> versionCSVStructureCollections)
    {
        DeleteUnusedAssets(versionCSVStructureCollections);

        var filteredCollections = new List<VersionCSVStructure>();
        foreach (var result in versionCSVStructureCollections)
        {
            var hashCode = FileManager.GetFileHash(PathConstant.CLIENT_ASSETS_PATH + result.FileName);
            // Any difference sends the entry to the result; a null hash on one side is unequal to
            // a non-null hash on the other. Equal hashes mean the local copy matches and the entry
            // is skipped.
            if (result.HashCode != hashCode)
            {
                filteredCollections.Add(result);
                Debug.Log(result.FileName + "||" + result.HashCode + "||" + hashCode);
            }
        }
        return filteredCollections;
    }

    private static void DeleteUnusedAssets(IEnumerable<VersionCSVStructure> versionCSVStructureCollections)
    {
        //Delete unused assets
        if (FileManager.DirectoryExists(PathConstant.CLIENT_ASSETS_PATH))
        {
            var localFileNames = FileManager.GetFiles(PathConstant.CLIENT_ASSETS_PATH, "*", SearchOption.TopDirectoryOnly);
            foreach (var localFileName in localFileNames)
            {
                // Only the text after the last '/' is matched against FileName; a path with no '/'
                // is compared whole. A file whose name matches no entry is deleted.
                var localFileNameParts = localFileName.Split('/');
                var fileName = localFileNameParts[localFileNameParts.Length - 1];
                // The whole version list is scanned once for each local file.
                var result = versionCSVStructureCollections.FirstOrDefault(result1 => result1.FileName == fileName);
                if (result == null) FileManager.DeleteFile(localFileName);
            }
        }
    }
}

/// <summary>
/// Downloading file type enum.
/// </summary>
public enum DownloadingFileTypeEnum
{
    CSV,
    Assets
}

public class DownloadingFileData
{
    /// <summary>
    /// 文件名
    /// </summary>
    public string fileName;

    /// <summary>
    /// 下载文件类型
    /// </summary>
    public DownloadingFileTypeEnum fileType;

    /// <summary>
    /// 文件大小
    /// </summary>
    public int fileSize;

    /// <summary>
    /// assetbundle
    /// </summary>
    public int isAssetBundle;

    /// <summary>
    /// 是否CSV
    /// </summary>
    public int isCSV;

    /// <summary>
    /// 哈希值
    /// </summary>
    public string hashCode;

    public DownloadingFileData(string fileName, DownloadingFileTypeEnum fileType, int fileSize, int isAssetBundle,
        int isCSV, string hashCode)
    {
        this.fileName = fileName;
        this.fileType = fileType;
        this.fileSize = fileSize;
        this.isAssetBundle = isAssetBundle;
        this.isCSV = isCSV;
        this.hashCode = hashCode;
    }
}

public static class DownloadingFileDataQueueCreator
{
    public static DownloadingFileData CreateForDownloadingCSV()
    {
        // Zero size and a null hash mean this request adds nothing to a size total and carries no
        // hash to compare.
        return new DownloadingFileData("server.csv", DownloadingFileTypeEnum.CSV, 0, 0, 0, null);
    }

    public static DownloadingFileData CreateForDownloadingResourceCSV()
    {
        return new DownloadingFileData("server_resource.csv", DownloadingFileTypeEnum.CSV, 0, 0, 0, null);
    }

    /// <summary>
    /// totalSize is the sum of FileSize over the queued entries, kept in an int. For example, files
    /// of 100 and 250 give 350. An empty list gives an empty queue and 0.
    /// </summary>
    public static Queue<DownloadingFileData> CreateForDownloadingAssets(List<VersionCSVStructure> filteredVersionCSVStructureList, out int totalSize)
    {
        totalSize = 0;
        var downloadingFileDataQ = new Queue<DownloadingFileData>();
        for (var i = 0; i < filteredVersionCSVStructureList.Count; i++)
        {
            var versionCSVStructure = filteredVersionCSVStructureList[i];
            // Every asset entry gets the asset-bundle flag 1, and the CSV flag is copied from the
            // version entry.
            downloadingFileDataQ.Enqueue(new DownloadingFileData(versionCSVStructure.FileName, DownloadingFileTypeEnum.Assets,
                versionCSVStructure.FileSize, 1, versionCSVStructure.IsCSV,
                versionCSVStructure.HashCode));
            totalSize += versionCSVStructure.FileSize;
        }
        return downloadingFileDataQ;
    }
}

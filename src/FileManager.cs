using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// File access for downloads, master data and caches, over System.IO. Writes create the folder
/// first; text is UTF-8.
/// </summary>
public static class FileManager
{
    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    public static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    /// <summary>
    /// Does nothing when the file is not there.
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Lowercase hex MD5 of the file's bytes, the form the version list carries; null when the
    /// file is missing, so a listed file not yet downloaded never matches.
    /// </summary>
    public static string GetFileHash(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(path)));
    }

    public static string[] GetFiles(string path, string pattern, SearchOption option)
    {
        return Directory.GetFiles(path, pattern, option);
    }

    public static string ReadString(string path)
    {
        return File.ReadAllText(path);
    }

    public static void WriteString(string path, string content)
    {
        CreateDirectory(path);
        File.WriteAllText(path, content);
    }

    public static void WriteAllBytes(string path, byte[] bytes)
    {
        CreateDirectory(path);
        File.WriteAllBytes(path, bytes);
    }

    private static void CreateDirectory(string path)
    {
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }
}

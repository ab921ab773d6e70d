using UnityEngine;

/// <summary>
/// Where the client keeps downloaded files, all under Application.persistentDataPath. Each path
/// is computed when read, so a changed persistent path applies at once. The assets and CSV
/// folders end with '/' (callers append file names); CLIENT_JSON_PATH does not (JsonManager
/// adds "/"). The version lists lie outside the assets folder, whose unlisted files
/// DownloadingFileFilter deletes.
/// </summary>
public static class PathConstant
{
    /// <summary>Downloaded asset bundles and movies.</summary>
    public static string CLIENT_ASSETS_PATH
    {
        get { return Application.persistentDataPath + "/assets/"; }
    }

    /// <summary>CSV tables written by AssetCSVReader (m_convention, m_help).</summary>
    public static string CLIENT_CSV_PATH
    {
        get { return Application.persistentDataPath + "/csv/"; }
    }

    /// <summary>Master-data tables read by JsonManager (m_seed.json...).</summary>
    public static string CLIENT_JSON_PATH
    {
        get { return Application.persistentDataPath + "/json"; }
    }

    /// <summary>Version list of the files the client holds.</summary>
    public static string CLIENT_CLIENT_VERSION_CSV
    {
        get { return Application.persistentDataPath + "/client.csv"; }
    }

    /// <summary>Version list of the resource files the client holds.</summary>
    public static string CLIENT_CLIENT_RESOURCE_VERSION_CSV
    {
        get { return Application.persistentDataPath + "/client_resource.csv"; }
    }

    /// <summary>Version list last downloaded from the server (server.csv).</summary>
    public static string CLIENT_SERVER_VERSION_CSV
    {
        get { return Application.persistentDataPath + "/server.csv"; }
    }

    /// <summary>Resource version list last downloaded from the server (server_resource.csv).</summary>
    public static string CLIENT_SERVER_RESOURCE_VERSION_CSV
    {
        get { return Application.persistentDataPath + "/server_resource.csv"; }
    }
}

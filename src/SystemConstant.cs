using UnityEngine;

/// <summary>
/// The player's identity towards the server: DeviceID from signup or migration, P_CODE from the
/// reply's player. APIManager sends both as request headers. Both are kept in PlayerPrefs, so they
/// survive a restart; null while none is stored.
/// </summary>
public class SystemConstant
{
    public static string DeviceID { get { return PlayerPrefs.GetString("DeviceID", null); } set { PlayerPrefs.SetString("DeviceID", value); } }
    public static string P_CODE { get { return PlayerPrefs.GetString("P_CODE", null); } set { PlayerPrefs.SetString("P_CODE", value); } }
}

/*
 * Stores the push setting in PlayerPrefs as 1 or 0, reading an absent key as on.
 */
using UnityEngine;

public class PushToggleManager : SingleMonoBehaviour<PushToggleManager> {
    private const string PUSH = "PUSH";

    public bool GetValue() {
        return PlayerPrefs.GetInt (PUSH, 1) == 1 ? true : false;
    }

    public void SetValue(bool value) {
        PlayerPrefs.SetInt (PUSH, value ? 1 : 0);
    }
}

using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs
/// </summary>
public static class UserConfig
{
    public const string Key_SoundFX = "UserConfig_SoundFX";

    // sound effects are on unless the player turned them off
    public static bool SoundFX
    {
        get
        {
            return PlayerPrefs.GetInt(Key_SoundFX, 1) == 1;
        }
    }
}

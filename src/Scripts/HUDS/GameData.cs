/// <summary>
/// Names the HUD screens that HUDElement and HUDManager use as keys.
/// </summary>
public static class GameData {

    public enum UI_Types {
        Menu,
        Star,
        GamePlay,
        Retry,
        GameOver
    }
}

/// <summary>
/// State shared across the game's scenes.
/// </summary>
public static class GameVariables
{
    public static bool bIsShowReviveAlready = false;
}

/// <summary>
/// The game modes, in the order of MenuRevive.m_arrPopupTitleStrings: the first revives a life, the
/// other two give more time.
/// </summary>
public enum GameModes
{
    Classic = 0,
    Arcade,
    TimeAttack,
}

/// <summary>
/// Menu and Main index SceneNavigationManager.strScenes; Loading goes to its m_sLoadingScene.
/// </summary>
public enum GameScene
{
    Menu = 0,
    Main,
    Loading,
}

/// <summary>
/// Indexes SoundManager.m_listAudios.
/// </summary>
public enum GameSound
{
    Click = 0,
}

/// <summary>
/// Indexes SoundManager.m_listMusic.
/// </summary>
public enum GameMusic
{
    Menu = 0,
    InGame,
}

/// <summary>
/// Indexes GPGService.m_arrStrLeaderBoardsIDs.
/// </summary>
public enum GameLeaderBoard
{
    Classic = 0,
    Arcade,
    TimeAttack,
}

public enum AchievementType
{
    SliceFruitsInOneGame = 0,
}

/// <summary>
/// Combined with | (EQUAL | GREATER_THAN means "at least").
/// </summary>
[System.Flags]
public enum Condition
{
    EQUAL = 1,
    LESS_THAN = 2,
    GREATER_THAN = 4,
}

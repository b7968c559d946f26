
/// <summary>
/// The fixed sets of panels, screens, modes, difficulties, award kinds and ad kinds the game
/// switches on.
/// </summary>
public enum PanelName
{
    HomePanel,
    ChoosePanel,
    GamePanel,
    StorePanel,
    SettingPanel,
    AwardPanel,
    Alert,
    AgeTipUI,
    GDPRPanel,
    UILoadingPanel
}

public enum PanelType
{
    Home,
    GameModel,
    Level
}

public enum GameType
{
    CLASSIC,
    TERMINATION,
    EXPANSION,
    ROUND,
    /// <summary>
    /// Count comes after the four modes, so as an int it equals the number of modes.
    /// </summary>
    Count
}

public enum LevelConfigType
{
    Nomal,
    Hard
}

public enum AwardType
{
    LoginInterval
}

public enum AwardAdType
{
    restart,
    shop
}

public enum InterstitialVideoAdType
{
    timing
}

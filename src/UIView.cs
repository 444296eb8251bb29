/// <summary>
/// The views UI registers in UIez; None is what a lookup finds when no view is open.
/// </summary>
public enum UIView
{
    None = 0,
    MainMenu,
    Loading,
    AppPolicy,
    GameOver,
    Paused,
    InsertCredits
}

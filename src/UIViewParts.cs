/// <summary>
/// The parts around the views (top panel) that UIez shows and hides together.
/// </summary>
public enum UIViewParts
{
    PlayerDataPanel = 0,
    TitleBar,
    MainUIParent,
    BGFader
}

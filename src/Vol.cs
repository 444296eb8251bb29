/// <summary>
/// The mixer channels: Master over BG (music and ambient) and SFX (UI and game sounds).
/// </summary>
public enum Vol
{
    Master = 0,
    BG,
    MusicBG,
    AmbientBG,
    SFX,
    UISFX,
    GameSFX
}

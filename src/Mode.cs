/// <summary>
/// A card's mode. Nothing sets it, so it keeps the default 0, which is not InGame.
/// </summary>
public enum Mode
{
    InGame = 1
}

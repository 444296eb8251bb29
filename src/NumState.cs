/// <summary>
/// State of one number on a card; NotSetup until the number is laid out.
/// </summary>
public enum NumState
{
    NotSetup = 0,
    Inactive,
    Active,
    Hit
}

namespace RenlaRa
{
    /// <summary>
    /// The feature readouts on the insert-credits screen.
    /// </summary>
    public enum InfoTxt
    {
        Super = 0,
        Magic,
        Corners
    }

    /// <summary>
    /// What a feature readout says: enabled, waiting on its roll-over (or hole), or inactive.
    /// </summary>
    public enum Info
    {
        Active = 0,
        RollOver,
        Inactive
    }
}

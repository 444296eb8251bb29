/// <summary>
/// The direction which is using used/found
/// </summary>
public enum Dir
{
    /// <summary>
    /// U is 0 here while Down is 0 in BumpDirection, so casting between the two enums swaps
    /// directions.
    /// </summary>
    U = 0,
    D = 1,
    R = 2,
    L = 3,
    UR = 4,
    UL = 5,
    DR = 6,
    DL = 7,
    Corners = 8,
    NA= 9
}

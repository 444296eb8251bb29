/// <summary>
/// Lists four edges, four corners and NotTouchingEdge, numbered 0 through 8.
/// </summary>
internal enum Edge
{
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    TopRight = 4,
    TopLeft = 5,
    BottomLeft = 6,
    BottomRight = 7,
    NotTouchingEdge = 8
}

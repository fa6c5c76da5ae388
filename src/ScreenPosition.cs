/// <summary>
/// Nine screen positions in row order, from UpperLeft 0 through LowerRight 8.
/// </summary>
public enum ScreenPosition
{
    UpperLeft,
    UpperMiddle,
    UpperRight,
    Left,
    Middle,
    Right,
    LowerLeft,
    LowerMiddle,
    LowerRight
}

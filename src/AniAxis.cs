/// <summary>
/// Picks one of the three coordinate axes: X, Y or Z.
/// </summary>
public enum AniAxis
{
    AxisX,
    AxisY,
    AxisZ,
}

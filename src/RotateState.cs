/// <summary>
/// Rotation steps: a quarter or half turn clockwise, or a quarter turn anticlockwise.
/// </summary>
public enum RotateState
{
    Clockwise_90,
    Clockwise_180,
    AntiClockwise_90,
}

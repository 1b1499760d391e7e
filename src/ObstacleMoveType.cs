/// <summary>
/// Selects which of MonsterMoveComponent's two move kinds applies, Line or Spline.
/// </summary>
public enum ObstacleMoveType
{
    Line,
    Spline,
}

/// <summary>
/// Two shape kinds: a sphere or a capsule.
/// </summary>
public enum ShapeType
{
    eSphere,
    eCapsule,
}

/// <summary>
/// Declares no named values, so only its default zero exists.
/// </summary>
public enum EReachType
{
}

/// <summary>
/// Declares no named members, so its variables only default to zero.
/// </summary>
public enum eMovieType
{
}

/// <summary>
/// Animation kinds for HP; no named values are declared here.
/// </summary>
public enum HpAniType
{
}

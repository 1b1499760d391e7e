/// <summary>
/// Three service page kinds: help, complaint and about.
/// </summary>
public enum ServiceUIType
{
    HELP,
    COMPLAINT,
    ABOUT,
}

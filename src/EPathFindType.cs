// Result of a path search; None is reported before the search starts.
public enum EPathFindType
{
    None,
}

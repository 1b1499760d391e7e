// How a panel animates in.
public enum OpenAniType
{
    None,
    Scale,
    LocalMove,
}

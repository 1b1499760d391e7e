// Side of the weapon ring a button sits on, clockwise from the top.
public enum BtnDirection
{
    Top,
    Right,
    Bottom,
    Left,
}

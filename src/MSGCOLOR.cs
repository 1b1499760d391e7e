// Colour of a toast line.
public enum MSGCOLOR
{
    Yellow,
}

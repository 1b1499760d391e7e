// Where the role attribute panel returns to.
public enum BackUI
{
    None,
    selectroleUI,
    levelMapUI,
}

/// <summary>
/// Callbacks that take no argument, or a single string.
/// </summary>
public delegate void CallBack_Void();

public delegate void CallBack_Void_S(string value);

// Lazily created plain singleton.
public class HowinInstanceEasy<T> where T : class, new()
{
    public static T Instance
    {
        get { return TSingleton<T>.GetSingleton(); }
    }
}

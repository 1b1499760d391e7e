// Plain lazily created singleton reached through Instance.
public class TSingletonI<T> where T : class
{
    public static T Instance
    {
        get { return TSingleton<T>.GetSingleton(); }
    }
}

// Plain lazily created singleton reached through Instance; T may keep its constructor non-public.
public class TSingletonI<T> where T : class
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = (T)System.Activator.CreateInstance(typeof(T), true);
            return instance;
        }
    }
}

using UnityEngine;

// Component singleton: Instance is the live T in the scene, or, on first use, a new T on its own
// object named after the type and kept across scene loads. instance/instantiated serve T types that
// other code creates (e.g. Chronos' Timekeeper).
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = Object.FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
            }
            return s_Instance;
        }
    }

    public static T instance
    {
        get { return Instance; }
    }

    public static bool instantiated
    {
        get
        {
            if (s_Instance == null)
                s_Instance = Object.FindObjectOfType<T>();
            return s_Instance != null;
        }
    }
}

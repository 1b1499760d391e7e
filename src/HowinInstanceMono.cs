using UnityEngine;

// Component singleton: the live T in the scene, or a new one on its own object kept across scene loads.
public class HowinInstanceMono<T> where T : MonoBehaviour
{
    public static T Instance
    {
        get { return Singleton<T>.Instance; }
    }
}

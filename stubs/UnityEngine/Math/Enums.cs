// Stands in for small engine enums: Space, WrapMode, PlayMode, QueueMode, AnimationCullingType.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}

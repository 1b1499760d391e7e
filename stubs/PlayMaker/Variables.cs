// Stands in for PlayMaker's action parameters: FSM variables (Value, IsNone), the owner-or-object target,
// and ComponentAction<T>, which caches a component of the target object.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmVar<T>
    {
        public T Value;
        public bool IsNone;
    }

    public class FsmFloat : FsmVar<float> { public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; } }
    public class FsmInt : FsmVar<int> { }
    public class FsmString : FsmVar<string> { public static implicit operator FsmString(string v) { return new FsmString { Value = v }; } }
    public class FsmObject : FsmVar<UnityEngine.Object> { }
    public class FsmMaterial : FsmVar<Material> { }

    // No GameObject set: the FSM's owner.
    public class FsmOwnerDefault { public GameObject GameObject; }

    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
        GameObject cachedObject;
        Component cached;

        protected Renderer renderer { get { return cached as Renderer; } }

        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (cached == null || cachedObject != go) { cachedObject = go; cached = go.GetComponent(typeof(T)); }
            return cached != null;
        }
    }
}

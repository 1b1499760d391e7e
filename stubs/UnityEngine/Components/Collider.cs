// Stands in for the engine's colliders and CharacterController: shapes that hold their sizes. No physics runs but
// trigger contact: a trigger and another collider that come to overlap on the ground plane each get OnTriggerEnter.
// CharacterController.Move just moves the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool hooked;

        public Collider() { if (!hooked) { hooked = true; Engine.FrameUpdate += Contacts; } }

        float Reach()
        {
            float r = this is SphereCollider s ? s.radius : this is CapsuleCollider c ? c.radius : this is CharacterController k ? k.radius : 0.5f;
            return r * Mathf.Max(transform.lossyScale.x, transform.lossyScale.z);
        }

        static void Contacts()
        {
            var all = Engine.LiveComponents().OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all.Where(c => c.isTrigger))
                foreach (Collider o in all)
                {
                    if (o.gameObject == t.gameObject) continue;
                    Vector3 d = o.transform.position - t.transform.position;
                    d.y = 0f;
                    // Unlike Unity, contact here needs no Rigidbody and ignores height, center and
                    // box shapes, and no OnTriggerStay or OnTriggerExit is sent while a pair stays
                    // or parts.
                    if (d.magnitude > t.Reach() + o.Reach() || !now.Add((t, o)) || touching.Contains((t, o))) continue;
                    t.gameObject.SendMessage("OnTriggerEnter", o, SendMessageOptions.DontRequireReceiver);
                    o.gameObject.SendMessage("OnTriggerEnter", t, SendMessageOptions.DontRequireReceiver);
                }
            touching = now;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public void Move(Vector3 motion) { transform.position += motion; }
    }
}

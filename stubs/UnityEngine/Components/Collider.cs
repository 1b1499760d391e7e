// Stands in for the engine's colliders and CharacterController: shapes that hold their sizes. No physics runs;
// CharacterController.Move just moves the transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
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

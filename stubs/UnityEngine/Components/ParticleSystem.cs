// Stands in for the engine's ParticleSystem (legacy properties): Play starts it, and it plays for its
// delay + duration + particle lifetime, or until stopped when it loops. No particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission = true, loop = true;
        public float emissionRate = 10f, startDelay, startLifetime = 5f, duration = 5f;
        float playedAt = -1f;

        public bool isPlaying => playedAt >= 0f && gameObject.activeInHierarchy && (loop || Time.time < playedAt + startDelay + duration + startLifetime);

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.playedAt = Time.time;
        }
    }
}

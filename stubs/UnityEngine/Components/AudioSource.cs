// Stands in for the engine's AudioSource: nothing is heard, but a clip counts as playing for its length,
// in real time (sound ignores the time scale).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        float clipEnd = -1f, shotsEnd = -1f;

        public bool isPlaying => isActiveAndEnabled && Time.unscaledTime < Mathf.Max(clipEnd, shotsEnd);

        public void Play()
        {
            if (clip != null && isActiveAndEnabled) clipEnd = loop ? float.PositiveInfinity : Time.unscaledTime + clip.length;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) shotsEnd = Mathf.Max(shotsEnd, Time.unscaledTime + clip.length);
        }
        public void Stop() { clipEnd = shotsEnd = -1f; }

        void OnEnable() { if (playOnAwake) Play(); }
    }
}

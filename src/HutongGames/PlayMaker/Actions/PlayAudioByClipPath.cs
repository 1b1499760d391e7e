/*
 * Plays sound on a GameObject's AudioSource for a PlayMaker state. On entry it turns ClipKey into
 * a clip path through SoundListForPlayMaker and fetches that clip from SoundPool. It plays the
 * fetched clip as a one-shot, or falls back to the source's own assigned clip. The source is
 * cached in the audio field so OnUpdate can poll it each frame, re-apply the volume while it
 * plays, and send finishedEvent and finish once it stops.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("[弃用SoundListForPlayMaker管理所用的音效]Plays the Audio Clip set with Set Audio Clip or in the Audio Source inspector on a Game Object. Optionally plays a one shot Audio Clip.")]
    public class PlayAudioByClipPath : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(AudioSource))]
        [Tooltip("The GameObject with an AudioSource component.")]
        public FsmOwnerDefault gameObject;

        [HasFloatSlider(0, 1)]
        [Tooltip("Set the volume.")]
        public FsmFloat volume;

        [Tooltip("SoundListForPlayMaker Component Key")]
        [ObjectType(typeof(AudioClip))]
        public FsmString ClipKey;

        [Tooltip("Event to send when the AudioClip finishes playing.")]
        public FsmEvent finishedEvent;

        /// <summary>
        /// Set in OnEnter and read by OnUpdate; when it is null, OnUpdate finishes the action at
        /// once without sending finishedEvent.
        /// </summary>
        private AudioSource audio;




        public override void Reset()
        {
            gameObject = null;
            // Full volume, the top of the 0–1 slider.
            volume = 1f;
            ClipKey = string.Empty;
            finishedEvent = null;
        }
        
        public override void OnEnter()
        {
            // Returns without calling Finish, so the state still runs OnUpdate, which acts on
            // whatever audio currently holds.
            if (QualityManager.HideSound) { return; }

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                audio = go.GetComponent<AudioSource>();
                if (audio != null)
                {
                    string ClipPath = string.Empty;
                    if (SoundListForPlayMaker.instance != null)
                    { ClipPath = SoundListForPlayMaker.instance.getSoundPathByKey(ClipKey.Value); }

                    // An empty path is only logged; it is still passed to SoundPool, and a null
                    // clip from there leads to the fallback branch below.
                    if (string.IsNullOrEmpty(ClipPath))
                    {
                        Debug.LogError("SoundListForPlayMaker key or value is null :"+ ClipKey.Value);
                    }
                    AudioClip tClip = Singleton<SoundPool>.Instance.getAudioClip(ClipPath);
                    // With no pooled clip, the clip already assigned to the source is played, and
                    // the volume is set right after Play so it applies to that playback.
                    if (tClip == null)
                    {
                        audio.Play();
                        if (!volume.IsNone)
                        { 
                            audio.volume = volume.Value; 
                        }
                    }
                    else
                    {
                        if (!volume.IsNone)
                        { audio.PlayOneShot(tClip, volume.Value); }
                        else
                        { audio.PlayOneShot(tClip); }
                    }
                    // Returning here skips Finish so OnUpdate can watch for playback to end; every
                    // path that finds no source falls through to Finish.
                    return;
                }
            }

            Finish();
        }
        
        public override void OnUpdate()
        {
            if (audio == null)
            {
                Finish();
            }
            else if (!audio.isPlaying)
            {
                Fsm.Event(finishedEvent);
                Finish();
            }
            else if (!volume.IsNone)
            {
                // In the event that volume is changed in state, such as the case of sound key frames.
                if (volume.Value != this.audio.volume)
                    this.audio.volume = volume.Value;
            }
        }


    }
}

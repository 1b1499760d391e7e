/*
 * Plays UI sounds through SoundPool on two AudioSources added in Awake, one for general UI sounds
 * and one for button clicks, and plays nothing while QualityManager.HideSound is set.
 */
using UnityEngine;

/// <summary>
/// UI音效播放
/// </summary>
public class LTPlayUISoundMgr : Singleton<LTPlayUISoundMgr>
{
    private AudioSource mAudiosource;

    private AudioSource mBtnAudiosource;//按钮点击

    protected LTPlayUISoundMgr() { }

    public void Awake()
    {
        mAudiosource = gameObject.AddComponent<AudioSource>();
        mAudiosource.playOnAwake = false;

        // A separate source lets button clicks play without going through the source used by
        // PlayOneShotWithStopPreMusic.
        mBtnAudiosource = gameObject.AddComponent<AudioSource>();
        mBtnAudiosource.playOnAwake = false;
    }


    public void PlayOneShotWithStopPreMusic(string soundPath)
    {
        if (!QualityManager.HideSound)
        {
            SoundPool.Instance.PlayOneShotWithStopPreMusic(mAudiosource, soundPath);
        }
    }
    public void PlayBtnAudioSource(string soundPath)
    {
        if (!QualityManager.HideSound)
        {
            SoundPool.Instance.PlayOneShot(mBtnAudiosource, soundPath);
        }
    }
}

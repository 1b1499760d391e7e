/*
 * Caches AudioClips by path, loading each once from under "Music/" through ResourceMgr, and plays
 * them one-shot on a given AudioSource. Every method shares the same cache, so a clip preloaded or
 * fetched by one method is reused by the others until Clear.
 */
using System.Collections.Generic;
using UnityEngine;
public class SoundPool : Singleton<SoundPool>
{
    private Dictionary<string,AudioClip> soundDic =new Dictionary<string,AudioClip>();

    /// <summary>
    /// 清空对象池
    /// </summary>
    public void Clear()
    {
        soundDic.Clear();
    }

    /// <summary>
    /// 播放声音(路径范围是Music)
    /// </summary>
    /// <param name="source"></param>
    /// <param name="path"></param>
    public void PlayOneShot(AudioSource source,string path)
    {
        // A null source returns before anything is loaded or cached.
        if (source == null)
            return;

        AudioClip sound = null;
        // The load result is stored as is, so a path is loaded at most once until Clear.
        if (!soundDic.TryGetValue(path, out sound))
        {
            sound = ResourceMgr.Instance.LoadAudioClipNow("Music/" + path);
            soundDic.Add(path, sound);
        }

        source.PlayOneShot(sound);
    }
    /// <summary>
    /// 只获取音效片段
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public AudioClip getAudioClip(string path)
    {
        AudioClip sound = null;
        if (!soundDic.TryGetValue(path, out sound))
        {
            sound = ResourceMgr.Instance.LoadAudioClipNow("Music/" + path);
            soundDic.Add(path, sound);
        }
        return sound;
    }

    /// <summary>
    /// 播放声音(路径范围是Music) 先停止播放其他声音
    /// </summary>
    /// <param name="source"></param>
    /// <param name="path"></param>
    public void PlayOneShotWithStopPreMusic(AudioSource source, string path)
    {
        if (source == null)
            return;

        AudioClip sound = null;
        if (!soundDic.TryGetValue(path, out sound))
        {
            sound = ResourceMgr.Instance.LoadAudioClipNow("Music/" + path);
            soundDic.Add(path, sound);
        }

        // Stops whatever the source is playing before the new one-shot starts.
        if (source.isPlaying)
        {
            source.Stop();
        }

        source.PlayOneShot(sound);
    }

    /// <summary>
    /// 提前加载 UI需要的声音
    /// </summary>
    /// <param name="path"></param>
    public void PreLoad(string path)
    {
        // Already cached paths are left alone, so repeated preloads cost nothing.
        if (soundDic.ContainsKey(path))
        {
            return;
        }

        soundDic.Add(path, ResourceMgr.Instance.LoadAudioClipNow("Music/" + path));
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads views, models, effects, texts and sounds from Resources, and levels (scenes).
public class ResourceMgr : Singleton<ResourceMgr>
{
    // Raised when a scene load begins: panels that are not persistent go.
    public event Action StartLoadSceneEvent;
    readonly List<Func<bool>> preStarts = new List<Func<bool>>();

    public GameObject LoadUIResourceNow(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public GameObject LoadEffect(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public AudioClip LoadAudioClipNow(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    public void LoadTextAsset(string path, Action<TextAsset> callback)
    {
        callback(Resources.Load<TextAsset>(path));
    }

    // Models, pets and effects come to the callback as the loaded prefab (null when there is none).
    public void LoadModel(string path, Action<ResLoadParams, GameObject> callback, ResLoadParams param)
    {
        callback(param, Resources.Load<GameObject>(path));
    }

    public void LoadPet(string path, Action<ResLoadParams, GameObject> callback, ResLoadParams param)
    {
        LoadModel(path, callback, param);
    }

    public void LoadEffectNew(string path, Action<ResLoadParams, GameObject> callback, ResLoadParams param)
    {
        LoadModel(path, callback, param);
    }

    // Work the new scene's objects register (e.g. preloading sounds), run before the level starts.
    public void AddPreStart(Func<bool> preStart)
    {
        preStarts.Add(preStart);
    }

    public void LoadLevel(string scene)
    {
        if (StartLoadSceneEvent != null)
            StartLoadSceneEvent();
        StartCoroutine(LoadLevelAsync(scene));
    }

    IEnumerator LoadLevelAsync(string scene)
    {
        preStarts.Clear();
        yield return SceneManager.LoadSceneAsync(scene);
        // What the scene holds: the select-role scene its controller, a level the level and its fight screen.
        if (scene == SelectChar.SceneName)
            new GameObject("SelectRoleSceneInit").AddComponent<SelectRoleSceneInit>();
        else
            sdGameLevel.Create(scene);
        // Each pre-start is asked once a frame until it answers true.
        while (preStarts.Count > 0)
        {
            preStarts.RemoveAll(done => done());
            if (preStarts.Count > 0)
                yield return null;
        }
        sdUILoading.HideLoadingUI();
    }
}

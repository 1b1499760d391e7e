/*
 * Maps sound keys to paths from an inspector list, preloads each path into SoundPool on Awake and
 * publishes itself as the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundListForPlayMaker : MonoBehaviour
{
    [SerializeField]
    public List<keyPath> keyPathList = new List<keyPath>();
    [Serializable]
    public struct keyPath
    {
        public string key;
        public string path;
    }

    public static SoundListForPlayMaker instance;
    Dictionary<string, string> keyPathDic;

    public void Awake()
    {
        // At quality level 0 the object is destroyed before instance or the map is set.
        if (QualityManager.HideSound)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        instance = this;
        keyPathDic = new Dictionary<string, string>();
        if (keyPathList.Count > 0)
        {
            for (int i = 0; i < keyPathList.Count; i++)
            {
                // Only the first entry for a key is kept and preloaded.
                if (!keyPathDic.ContainsKey(keyPathList[i].key))
                {
					Singleton<SoundPool>.Instance.PreLoad (keyPathList [i].path);
                    keyPathDic.Add(keyPathList[i].key, keyPathList[i].path);
                }
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the list is dropped after copying, so the map is the only source
            // afterwards.
            keyPathList.Clear();
            keyPathList = null;
        }
    }

    public string getSoundPathByKey(string key)
    {
        if (keyPathDic.ContainsKey(key))
        {
            return keyPathDic[key];
        }
        // Unknown keys give an empty string.
        return String.Empty;
    }



}

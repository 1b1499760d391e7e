/*
 * Loads each UI resource path once through ResourceMgr and keeps the result by path; Clear forgets
 * them, so the next PreLoad loads again.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIPool : Singleton<UIPool>
{
    private Dictionary<string, GameObject> UIObjDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// 清空对象池
    /// </summary>
    public void Clear()
    {
        UIObjDic.Clear();
    }

    /// <summary>
    /// 提前加载 UI资源
    /// </summary>
    /// <param name="path"></param>
    public void PreLoad(string path)
    {
        if (UIObjDic.ContainsKey(path))
        {
            return;
        }
        UIObjDic.Add(path, ResourceMgr.Instance.LoadUIResourceNow(path));
    }
}

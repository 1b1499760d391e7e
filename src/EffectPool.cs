/*
 * Keeps one list of idle EffectControl instances per resource path. Show takes the newest idle
 * instance for the path, or instantiates the loaded resource and attaches a fresh EffectControl
 * when none is left. It then sets the instance's life, placement and follow target before
 * activating it. Hide pushes an instance back onto its path's list, unparents it and deactivates
 * it. PreLoad fills a list ahead of time by building instances and passing each through Hide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectPool : Singleton<EffectPool>
{
    private Dictionary<string, List<EffectControl>> poolDic = new Dictionary<string, List<EffectControl>>();

    /// <summary>
    /// Creates and registers an empty list on first lookup, so callers never get null for a path.
    /// </summary>
    private List<EffectControl> GetControlList(string effectPath)
    {
        List<EffectControl> controlList = null;
        if (!poolDic.TryGetValue(effectPath, out controlList))
        {
            controlList = new List<EffectControl>();
            poolDic.Add(effectPath, controlList);
        }
        return controlList;
    }
    
    /// <summary>
    /// 显示特效
    /// </summary>
    /// <param name="path">特效资源路径</param>
    /// <param name="parentTr">特效父节点</param>
    /// <param name="pos">特效局部位置</param>
    /// <param name="rot">特效局部旋转</param>
    /// <param name="scale">特效局部缩放</param>
    /// <param name="life">特效生命周期</param>
    /// <param name="actor">销毁回调对象</param>
    /// <param name="isFollow">是否跟随父节点</param>
    /// <param name="followGap">跟随偏移值</param>
    /// <returns></returns>
    public EffectControl Show(string path, Transform parentTr,Vector3 pos, Quaternion rot, Vector3 scale,float life, sdGameActor actor = null,bool isFollow = false,Vector3 followGap = default(Vector3))
    {
        if (path == null)
            return null;

        EffectControl control = null;

        List<EffectControl> listControl = GetControlList(path);
        // Trims only from the end: destroyed objects compare equal to null in Unity, and the loop
        // stops at the first live entry, which is the one taken next.
        for (int i = listControl.Count - 1; i >= 0; i--)
        {
            if (listControl[i] == null)
            {
                listControl.RemoveAt(i);
            }
            else
            {
                break;
            }
        }

        if (listControl.Count > 0)
        {
            // Taken from the end, so the most recently hidden instance is reused first.
            control = listControl[listControl.Count - 1];
            listControl.RemoveAt(listControl.Count - 1);
            control.Reset();
        }
        else
        {
            GameObject effectSource = ResourceMgr.Instance.LoadEffect(path);
            GameObject temp = effectSource == null ? null : GameObject.Instantiate(effectSource);
            if (temp == null)
            {
                HowinLog.Error("特效加载出错", path);
                return null;
            }
            control = temp.AddComponent<EffectControl>();
            control.Init(path);
        }

        control.SetAutoDestoryData(life,actor);
        // Following puts the effect at the scene root with pos as its position there and lets the
        // follow component track parentTr at followGap; otherwise the effect is parented and the
        // follow component is switched off.
        if (isFollow)
        {
            control.SetLocalSite(null, pos, rot, scale);
            control.SetFollow(parentTr, followGap);
        }
        else
        {
            control.SetLocalSite(parentTr, pos, rot, scale);
            control.SetFollow(null, followGap);
        }

        // Activation comes last, after life, placement and follow are all set.
        control.SetActive(true);
        return control;
    }

    /// <summary>
    /// 获取列表 并回收
    /// </summary>
    /// <param name="control"></param>
    public void Hide(EffectControl control)
    {
        if (control == null||poolDic==null)
            return;

        // The path's list is made again if Clear dropped it while the effect showed.
        List<EffectControl> listControl = GetControlList(control.EffectPath);
        listControl.Add(control);

        control.transform.parent = null;
        control.SetActive(false);
    }

    public void PreLoad(string path, int count = 1)
    {
        if (string.IsNullOrEmpty(path))
            return;

        GameObject effectSource = ResourceMgr.Instance.LoadEffect(path);
        if (effectSource == null)
        {
            HowinLog.Error("特效加载出错", path);
            return;
        }

        List<EffectControl> listControl = GetControlList(path);
        // A count of zero or below builds nothing, though the resource is still loaded.
        for (int i = 0; i < count; i++)
        {
            GameObject temp = GameObject.Instantiate(effectSource);
            EffectControl control = temp.AddComponent<EffectControl>();
            control.Init(path);

            // Life 0 disables the destroyer and a null target disables following, so the idle
            // instance stays inert until Show configures it.
            control.SetAutoDestoryData(0, null);
            control.SetFollow(null, Vector3.zero);

            Hide(control);
        }
    }

    public  void Clear()
    {
        // Only forgets the lists; instances already in them are not destroyed here.
        poolDic.Clear();
    }

    [ContextMenu("PoolLog")]
    void PoolLog()
    {
        // Logs the idle count for each path.
        foreach (var item in poolDic)
        {
            HowinLog.Log("EffectPool", item.Value.Count, item.Key);
        }
    }
}

/*
 * Copies lightmap settings onto renderers under this object from renderers at the same relative
 * path under sourceLightTr. The inspector buttons call GetDataList, which pairs renderers by path
 * and stores the pairs in lightDataList, and SetDataList, which applies them. Awake applies the
 * stored pairs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightDataControl : MonoBehaviour
{
    public LightDataVO[] lightDataList;
    [HowinInspectorLabel("源灯光目标"), HowinInspectorBar]
    [HowinInspectorButton("初始化数据", "GetDataList", order = 1)]
    [HowinInspectorButton("生成灯光", "SetDataList", order = 2)]
    public Transform sourceLightTr;
    /// <summary>
    /// Scratch buffer for GetTrPath; GetTrLight empties it before each path.
    /// </summary>
    private string pathStr;
    void Awake()
    {
        SetDataList();
    }

    //获取到灯光数组数据
    void GetDataList()
    {
        Dictionary<string, Renderer> sourceDic = GetTrLight(sourceLightTr);
        Dictionary<string, Renderer> targetDic = GetTrLight(this.transform);
        List<LightDataVO> dataList = new List<LightDataVO>();
        foreach (var item in sourceDic)
        {
            if (targetDic.ContainsKey(item.Key))
            {
                LightDataVO vo = new LightDataVO();
                vo.source = item.Value;
                vo.target = targetDic[item.Key];
                dataList.Add(vo);
            }
        }
        lightDataList = dataList.ToArray();
    }

    Dictionary<string, Renderer> GetTrLight(Transform tr)
    {
        Dictionary<string, Renderer> dic = new Dictionary<string, Renderer>();
        // Paths are relative to tr; a duplicate path is logged and its first renderer is kept.
        Transform[] trs = tr.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i] == tr) continue;
            Renderer r = trs[i].GetComponent<Renderer>();
            if (r == null)
            {
                continue;
            }
            pathStr = string.Empty;
            GetTrPath(trs[i], tr);
            if (dic.ContainsKey(pathStr))
            {
                HowinLog.Error("路径重复", pathStr);
            }
            else
            {
                dic.Add(pathStr, r);
            }
        }
        return dic;
    }

    //获取子物体的路径字符串
    void GetTrPath(Transform tr, Transform parentTr)
    {
        // Builds the path from the leaf upward: for B under A under parentTr it gives B, then A/B.
        // tr must lie under parentTr.
        pathStr = tr.name + (pathStr.Length > 0 ? "/" : string.Empty) + pathStr;
        if (tr.parent != parentTr)
        {
            GetTrPath(tr.parent, parentTr);
        }
    }

    void SetDataList()
    {
        Dictionary<int, Renderer> dic = new Dictionary<int, Renderer>();
        // lightDataList must be set. Null pairs and pairs with a missing end are skipped, and a
        // target listed twice makes Add throw.
        for (int i = 0; i < lightDataList.Length; i++)
        {
            LightDataVO vo = lightDataList[i];
            if (vo == null || vo.source == null || vo.target == null) continue;
            dic.Add(vo.target.GetInstanceID(), vo.source);
        }

        // Inactive renderers are included, so hidden objects also get their lightmap data.
        Renderer[] renders = this.GetComponentsInChildren<Renderer>(true);
        foreach (var item in renders)
        {
            Renderer sour;
            if (dic.TryGetValue(item.GetInstanceID(), out sour))
            {
                item.lightmapIndex = sour.lightmapIndex;
                item.lightmapScaleOffset = sour.lightmapScaleOffset;
            }
        }
    }
}

[System.Serializable]
public class LightDataVO
{
    public Renderer source;
    public Renderer target;
}

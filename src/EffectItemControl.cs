/*
 * Pools timed effect instances by prefab path: Show reuses an inactive instance with the same path
 * under the given parent, or else loads the prefab once, caches it and instantiates a new
 * instance. Each instance counts down its time from activation, then deactivates and detaches
 * itself, which makes it reusable.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectItem : MonoBehaviour
{
	float timeCurr;
	[HowinInspectorHide]
	public string path;
	[HowinInspectorLabel("时长")]
	public float time = 2;

	void OnEnable()
	{
		// Restarting here gives every reuse the full duration.
		timeCurr = time;
	}

	void Update()
	{
		timeCurr -= Time.deltaTime;
		if(timeCurr <= 0)
		{
			this.gameObject.SetActive(false);
			// Detaching keeps the pooled instance alive if its old parent is destroyed.
			this.transform.parent = null;
		}
	}
}

// 特效播放控制
public class EffectItemControl
{
	public const string WEAPON_UPGRADE = "Effect/UI/WeaponUpgrade";
	public const string ROLE_UPGRADE = "Effect/UI/RoleUpgrade";
	List<EffectItem> data = new List<EffectItem>();
	Dictionary<string, GameObject> prefabDic = new Dictionary<string, GameObject>();

	// 展示一个特效
	// path, 特效prefab路径
	// parent, 父級Transform
	public void Show(string path, Transform parent)
	{
		if(string.IsNullOrEmpty(path))
			return;
		if(parent == null)
			return;

		for(int i=0; i<data.Count; i++)
		{
			EffectItem item = data[i];
			// Destroyed instances compare equal to null in Unity; stepping i back keeps the next
			// item from being skipped.
			if(item == null)
			{
				data.RemoveAt(i);
				i--;
				continue;
			}
			else if(item.path != path)
				continue;
			else if(item.gameObject.activeSelf)
				continue;
			HowinMonoUtil.ResetLocal(item.transform, parent);
			item.gameObject.SetActive(true);
			return;
		}

		GameObject prefab;
		if(!prefabDic.TryGetValue(path, out prefab))
		{
			prefab = Singleton<ResourceMgr>.Instance.LoadEffect(path);
			prefabDic.Add(path, prefab);
		}

		// The prefab must carry an EffectItem component.
		EffectItem temp = GameObject.Instantiate(prefab).GetComponent<EffectItem>();
		temp.path = path;
		data.Add(temp);

		HowinMonoUtil.ResetLocal(temp.transform, parent);
		temp.gameObject.SetActive(true);
	}
}

/*
 * Queues killed monsters and turns each one's drop info into item and money drops, crediting the
 * temporary bag and playing UI drop animations. AddDropInfo appends a monster and starts
 * DoDropItem only when it is not already running. The coroutine takes monsters from the front one
 * at a time, yields a frame between steps, and clears its running flag when the queue is empty.
 * Drop objects share a static per-path pool using reuse-or-load logic, which PreInstantiate can
 * fill ahead with inactive copies.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropMgr : Singleton<DropMgr>
{
    protected static Vector3[] msDropBias = new Vector3[]
	{
		new Vector3( 2.0f, 0, 0),
		new Vector3(-2.0f, 0, 0),
		new Vector3( 0, 0,  2.0f),
		new Vector3( 0, 0, -2.0f),
		new Vector3( 1.0f, 0, 1.0f),
		new Vector3(-1.0f, 0, 1.0f),
		new Vector3( 1.0f, 0,-1.0f),
		new Vector3(-1.0f, 0,-1.0f)
	};
	
	private uint index;
	
	/// <summary>
	/// True while DoDropItem is running, so AddDropInfo never starts a second copy.
	/// </summary>
	private bool isIEnumerateDropItem = false;
	
	private List<sdGameMonster> lstDrop = new List<sdGameMonster>();
	
	//不回收的掉落
	private static Dictionary<string, List<GameObject>> DropItemTempList = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// With an empty queue, the coroutine runs to its first check, sets the flag false and ends at
    /// once.
    /// </summary>
    public bool init( bool testMode )
    {
        StartCoroutine(DoDropItem());
        return true;
    }

    /// <summary>
    /// A running coroutine finds the queue empty at its next check and stops.
    /// </summary>
    public void Clear()
    {
        lstDrop.Clear();
    }

    public void AddDropInfo(sdGameMonster dropinfo)
    {
        lstDrop.Add(dropinfo);
		
		if(!isIEnumerateDropItem)
		{
			isIEnumerateDropItem = true;
      	  	StartCoroutine(DoDropItem());
		}
    }

    public void TryPushDiamondPackage(Vector3 worldPos)
    {
    }

    private IEnumerator DoDropItem()
	{
		while(true)
		{
	        if (lstDrop.Count > 0)
	        {
                // Taken from the front, so monsters drop in the order they were added.
                sdGameMonster monster = lstDrop[0];
                lstDrop.RemoveAt(0);
                SDMonsterDrop dropinfo = monster.DropInfo;

                if (dropinfo.items != null)
			    {
                    for ( int i = 0; i < dropinfo.items.Length; i++ )
				    {
                        // Items with no config entry are skipped.
                        System.Collections.Hashtable info = sdConfDataMgr.Instance().GetItemById(dropinfo.items[i].ToString());
                        if (info == null)
                            continue;
                        int itemClass       = int.Parse(info["Class"].ToString());
                        int itemSubClass    = int.Parse(info["SubClass"].ToString());
                        int iQuility = int.Parse(info["Quility"].ToString());
					    // drop item
					    Vector3 kDropPos = monster.transform.position;
					    // kDropPos starts at the monster's position and is overwritten by the
					    // ground point found.
					    DropPoint(monster.transform.position, ref kDropPos);
						
						// Yielding here and after each drop spreads the work over frames.
						yield return 0;
						
						if(RPGPanelBase<TestWnd>.instance != null && RPGPanelBase<TestWnd>.instance.droplog)
						{
							Debug.LogError("物品掉落--->" + dropinfo.items[i] + "___count-->" +dropinfo.itemCount[i]);
						}
						
	                    // The count passes itemCount[i], so the bag gains that many units from
	                    // this single object.
	                    DropItem( itemClass, itemSubClass, monster.transform.position, dropinfo.items[i], kDropPos, iQuility,dropinfo.itemCount[i]);
						
						yield return 0 ;
				    }
			    }

			    if ( dropinfo.money > 0 )
			    {
                    int isubclass = 0;
				    // drop money
				    Vector3 kDropPos = monster.transform.position;
				    DropPoint(monster.transform.position, ref kDropPos);
					
					yield return 0;
					
					if(RPGPanelBase<TestWnd>.instance != null && RPGPanelBase<TestWnd>.instance.droplog)
					{
						Debug.LogError("掉落金币--->" + dropinfo.money);
					}
					
                    // This one object carries the whole amount into the bag. The extra coins below
                    // carry 0 and are only visual: money 10 gives 10/3+1 = 4 extras, money 30 is
                    // capped at 10, and money 1–3 gives none.
                    DropItem( 200, isubclass, monster.transform.position, dropinfo.money, kDropPos,0);
	                    if(dropinfo.money > 3)
	                    {
	                        var count = Mathf.Min(10, (dropinfo.money / 3 + 1));
	                        for(int i=0; i<count; ++i)
	                            DropItem( 200, 0, monster.transform.position, 0, kDropPos,0);
	                    }				
					
					yield return 0 ;
				}
	        }
			else
			{
				// Clearing the flag lets the next AddDropInfo restart the coroutine.
				isIEnumerateDropItem = false;
				yield break;
			}
		}
    }

    /// <summary>
    /// Returns true with a raycast ground point. After eight misses it returns false, with kDropPos
    /// set to an unprojected random offset.
    /// </summary>
    static protected bool DropPoint( Vector3 kPos, ref Vector3 kDropPos )
    {
        int iRandBias = UnityEngine.Random.Range(0, 7);

        int index = 0;
        bool bFind = false;

        while (!bFind)
        {
            Vector3 offset = kPos + getRandomDropDirection();

            offset.y += 2f;

            Ray kRay = new Ray(offset, new Vector3(0, -1, 0f));
            RaycastHit kRaycast;
            int iMonsterLayer = LayerMask.NameToLayer("Monster");
            int iPlayerLayer = LayerMask.NameToLayer("Player");
            int iPetLayer = LayerMask.NameToLayer("Pet");
            int iLayerMask = 1 << iMonsterLayer;
            iLayerMask |= 1 << iPlayerLayer;
            iLayerMask |= 1 << iPetLayer;
            iLayerMask = ~iLayerMask;
            bFind = Physics.Raycast(kRay, out kRaycast, 100000.0f, iLayerMask);
            if (bFind)
            {
                kDropPos = kRaycast.point;
                return true;
            }

            if (index == 7)
            {
                kDropPos = kPos + getRandomDropDirection();
                return false;
            }
            index++;
        }
        return true;
    }

    static protected void DropItem( int iclass, int isubclass, Vector3 kPos, int itemid, Vector3 kDropPos, int iQuility, int count = 1)
    {
        // For example, class 3 and subclass 5 give key 305 for the "dropmodel" table; with no
        // string entry, the quality-based "_ui" model is used.
        int key = iclass * 100 + isubclass;

        string dropBaseName = string.Empty;

        var table = sdConfDataMgr.Instance().GetTable("dropmodel");
        if (table != null)
            dropBaseName = table[key] as string;

        ResLoadParams param = new ResLoadParams();
        param.pos = kPos;
        param.userdata0 = kDropPos;
        param.userdata1 = iclass;
        param.userdata2 = itemid;
        param.userdata3 = iQuility;
		param.userdata4 = count;
		
        string path = "treasureDrop01/drop_treasureDrop0" + Mathf.Max(iQuility, 1) + "_ui";

        if (dropBaseName != null && dropBaseName.Length > 0)
            path = dropBaseName;

        // The path serves both as the pool key and, with the "Model/drop/" prefix, as the load
        // path.
        param.userdata5 = path;

		if(DropItemTempList.ContainsKey(param.userdata5.ToString()))
		{
			List<GameObject> DropItems = DropItemTempList[param.userdata5.ToString()];
			if(DropItems.Count > 0 && DropItems[0] != null)
			{
				bool findInactive = false;
                for(int i=0;i<DropItems.Count;i++)
				{
					GameObject obj = DropItems[i];
					if(obj && !obj.activeInHierarchy)
					{
						OnDropItem(param, obj);
						findInactive = true;
						break;
					}
				}
				if(!findInactive)
				{
					GameObject obj = GameObject.Instantiate(DropItems[0]);
           			DropItems.Add(obj);
           			OnDropItem(param, obj);
				}
			}
			else
			{
				DropItemTempList[param.userdata5.ToString()] = new List<GameObject>();
				ResourceMgr.Instance.LoadModel("Model/drop/" + path, OnLoadDropItem, param);
			}
		}
		else
		{
			ResourceMgr.Instance.LoadModel("Model/drop/" + path, OnLoadDropItem, param);
		}
    }
	
	/// <summary>
	/// Called when a load completes: it adds one instance to the path's pool and drops it.
	/// </summary>
	static protected void OnLoadDropItem(ResLoadParams kParam, UnityEngine.Object kObj)
	{
	    GameObject dropitem = (GameObject)GameObject.Instantiate(kObj);
		if(DropItemTempList.ContainsKey(kParam.userdata5.ToString()))
		{
			DropItemTempList[kParam.userdata5.ToString()].Add(dropitem);
			OnDropItem(kParam, dropitem);
		}
		else
		{
			List<GameObject> dropitems = new List<GameObject>();
			dropitems.Add(dropitem);
			DropItemTempList.Add(kParam.userdata5.ToString(), dropitems);
			OnDropItem(kParam, dropitem);
		}
	}

    static protected void OnDropItem(ResLoadParams kParam, UnityEngine.Object kObj)
    {
        // The bag is credited before any visuals and even when kObj is null. On the pooled path
        // this happens at once; on the load path it waits for the load to finish.
        int iclass = (int)kParam.userdata1;

        // Class 200 is money: userdata2 holds the amount, so the zero-amount extra coins add
        // nothing.
        if(iclass == 200)
            SDGlobal.tmpBag.money += (int)kParam.userdata2;
        else if ((int)kParam.userdata2 >= 0)
            SDGlobal.tmpBag.AddItem((int)kParam.userdata2, (int)kParam.userdata4);

        if ( kObj == null )
            return;

        GameObject Obj = (GameObject)kObj;
        if (Obj != null)
        {
            UIDropItem dropUI = Obj.GetComponent<UIDropItem>();
            // Coins keep the model's own icon.
            if ((int)kParam.userdata1 != 200)
                dropUI.SetIcon((int)kParam.userdata2);
            dropUI.DoDropAni(kParam.pos);
        }

        Obj.SetActive( true );
    }
	
	static Vector3 getRandomDropDirection()
	{
		// The integer Range gives 100–199, so the distance is 1.00–1.99 units in a random
		// direction.
		return Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0) * new Vector3(0f, 0f, 1f) * UnityEngine.Random.Range(100, 200) * 0.01f;
	}

    /// <summary>
    /// Fills the pool with 3 inactive copies of each quality model 1–5 and 15 coins. The keys omit
    /// "Model/drop/", matching DropItem's userdata5.
    /// </summary>
    public static void PreInstantiate()
    {
        for (int i = 1; i < 6; i++)
        {
            string name = "treasureDrop01/drop_treasureDrop0" + i + "_ui";
            InstantiateObject(name, 3);
        }
        
        InstantiateObject("qianbiDrop01/GoldCoin_ui", 15);
    }
    
    private static void InstantiateObject(string kPath, int count)
    {
     	string resName = "Model/drop/" + kPath;
        ResourceMgr.Instance.LoadModel(resName, (p, o) =>
        {
        	for (int i = 0; i < count; i++)
        	{
        	    // The key is created on the first pass, so later passes append to the same list.
        	    if (!DropItemTempList.ContainsKey(kPath))
        	    {
        	            List<GameObject> objects = new List<GameObject>();
        	            DropItemTempList.Add(kPath, objects);
        	    }

        	    GameObject obj = (GameObject)GameObject.Instantiate(o);
     			DropItemTempList[kPath].Add(obj);                 
        	    obj.gameObject.SetActive(false);
        	}
        },null);
    }
}

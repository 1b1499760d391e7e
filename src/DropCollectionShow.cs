/*
 * Runs the treasure-chest drop show. CreateShowLogic picks a landing point at the main character,
 * shifted 3.5 units toward the nearest guide point, and loads the chest model above it. In Start,
 * the show component builds a list with one entry for each unit of each item in the temporary bag.
 * It then tweens the chest down and plays its open animations. Sixty coins and the items are
 * released in random order, spread evenly over the show time. Each drop reuses an inactive object
 * from a static per-path pool, or loads the model, and is sent to a ground point found by raycast.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropCollectionShow : MonoBehaviour
{
    private const string DropCollectionShowModel = "Model/BEARRPG_baoxiang/baoxiang";
    private const string DropCollectionShowModelAni = "OpenAni";
    private const string DropCollectionShowModelAni2 = "OpenAni2";
    private const string DropCollectionShowModelFX_Smoke = "Fx_smoke";
	
	/// <summary>
	/// Static, so only the most recently created chest is tracked; DestroyDropModel acts on this
	/// one.
	/// </summary>
	private static GameObject dropObj;

	/// <summary>
	/// Together with RandomLengthMax, this scales the drop distance in getRandomDropDirection:
	/// Range(100*Min, 200*Max)*0.01, so the defaults give 1 to 8 units.
	/// </summary>
	public float RandomLengthMin = 1;
	public float RandomLengthMax = 4;
	
	
	/// <summary>
	/// Overwritten by each CreateShowLogic call before the chest's Start reads it; Hight is how far
	/// above DropPoint the chest spawns.
	/// </summary>
	private static float ShowTime = 2;
	private static  float ShowDropTime = 1;
	private static float Hight = 6;
	
	private Animation ani;
	
	//掉落的道具列表
	private struct DropListItem
	{
		public DropListItem(int id, int qua)
		{
			itemID = id;
			Quality = qua;
		}
		
		public int itemID;
		public int Quality;
	}
		
	/// <summary>
	/// Holds one entry per item unit; ShowOneDropItem removes entries as they are shown.
	/// </summary>
	private List<DropListItem> DropItemList = new List<DropListItem>();
	/// <summary>
	/// Coins still to release; reset to 60 in Start and decremented per coin dropped.
	/// </summary>
	private int ShowCoinCount = 60;
	
	//不回收的掉落
	private static Dictionary<string, List<GameObject>> DropItemTempList = new Dictionary<string, List<GameObject>>();
	
	public static void PreloadCollectionAssets()
	{
	}
	
	
	private AudioSource audioSource;
	public static event CallBack_Void OnClearDropItemsEvent;
	public static event Action ForceCollectDropItemsEvent;
	
	/// <summary>
	/// Set by CreateShowLogic and read in Start as the tween target, so CreateShowLogic must run
	/// before the chest's Start.
	/// </summary>
	private static Vector3 DropPoint;

	public static void  CreateShowLogic(float showDropTime, float showTime)
	{
		ShowDropTime = showDropTime;
		ShowTime = showTime;
		
		sdLevelGuide guide = GameObject.FindObjectOfType<sdLevelGuide>();
		DropPoint = sdGameLevel.instance.mainChar.transform.position;
		if(guide != null && guide.guidePoint != null)
		{
			//获得最近五角星的位置
			int guideIndex = -1;
			// Starting at 10000 means a guide point farther than that is never chosen, leaving
			// guideIndex at -1 and the point unshifted.
			float minDis = 10000;
			for(int i=0;i<guide.guidePoint.Length;i++)
			{
				float dis = Vector3.Distance(guide.guidePoint[i].transform.position, DropPoint);
				if(dis < minDis)
				{
					guideIndex = i;
					minDis = dis;
				}
			}
			if(guideIndex != -1)
			{
				Vector3 toPos = guide.guidePoint[guideIndex].transform.position;
				// Flattening y keeps the shift horizontal: character at (0,0,0), guide at (10,5,0)
				// gives toPos (10,0,0) and DropPoint (3.5,0,0).
				toPos.y = DropPoint.y;
				DropPoint += (toPos - DropPoint).normalized * 3.5f;
			}
		}

		// Loading is asynchronous, so dropObj is only set once the callback runs.
		ResourceMgr.Instance.LoadModel(DropCollectionShowModel,
			( ResLoadParams par,GameObject obj) =>
		    {
				// y is zeroed so the chest faces the camera while staying upright.
				Vector3 dirlook = sdGameLevel.instance.mainCamera.transform.position - DropPoint;
				dirlook.y = 0;
				dropObj = GameObject.Instantiate(obj, DropPoint + Vector3.up * Hight, Quaternion.LookRotation(dirlook));
			}
			,null
		);
	}
	
	public static void DestroyDropModel()
	{
		// Items are cleared only while a chest exists.
		if(dropObj != null)
		{
			ClearDropItemOnScene();
			GameObject.Destroy(dropObj);
		}
	}
	
	/// <summary>
	/// Polls once per frame and ends once the pool dictionary has at least one key and
	/// sdDropItem.ActiveCount is zero or less.
	/// </summary>
	public static IEnumerator WaitAllDropItemEnd()
	{
		while(true)
		{
			while(DropItemTempList.Count > 0 && sdDropItem.ActiveCount <= 0)
			{
				yield break;
			}
			yield return null;
		}
	}
	
	public static void ClearDropItemOnScene()
	{
		// A no-op when nothing is subscribed.
		if(OnClearDropItemsEvent != null) OnClearDropItemsEvent();
	}
	
	// Use this for initialization
	void Start () 
	{
		//初始化
		
		//道具列表
		var itable = sdConfDataMgr.Instance().GetItemTable();
		var tmpitems = SDGlobal.tmpBag.itemList;
		for (int i = 0; i < tmpitems.Count; i++)
		{
			// The quality comes from the table's "Quility" field; int.Parse throws if that text is
			// not numeric.
			int Quality = int.Parse((itable[tmpitems[i].itemId.ToString()] as Hashtable)["Quility"].ToString());
			// An itemCount of 3 adds three entries, so each unit drops as its own object.
			for(int j = 0; j < tmpitems[i].itemCount; ++j)
			{
				DropItemList.Add(new DropListItem(tmpitems[i].itemId, Quality));
			}
		}
		
		ShowCoinCount = 60;
		
		ani = transform.GetChild(0).GetComponent<Animation>();
		
		float aniLength = ani[DropCollectionShowModelAni].length;
		// The descent takes ShowDropTime minus the open-animation length, so landing plus opening
		// fill ShowDropTime: with 1 and 0.4, the tween lasts 0.6 s.
		transform.DOMove(DropPoint, ShowDropTime - aniLength).SetEase(Ease.InExpo).OnComplete(() => 
		{
			transform.FindChild(DropCollectionShowModelFX_Smoke).gameObject.SetActive(true);
			ani.Play(DropCollectionShowModelAni);
			// Counted at landing; each ShowOneDropItem call consumes one, so exactly this many
			// calls empty both pools.
			int itemCount = ShowCoinCount + DropItemList.Count;
			StartCoroutine(StartShowDropItem(aniLength, ShowTime, itemCount));
		});
	}
	
	/// <summary>
	/// Waits for the open animation, then releases drop i once unscaled time passes InitTime +
	/// i*interval, so time scale does not slow the show.
	/// </summary>
	IEnumerator StartShowDropItem(float wait, float showTime, float count)
	{
		yield return new WaitForSeconds(wait);
		
		// The interval uses the static ShowTime; with 2 s and 80 drops it is 0.025 s, and the
		// inner loop drops several per frame when a frame runs long.
		float interval = ShowTime / count;
		float InitTime = Time.unscaledTime;
		
		ani.Play(DropCollectionShowModelAni2, PlayMode.StopAll);
		
		int index = 0;
		while(index < count)
		{
			while(index < count && Time.unscaledTime > InitTime + index * interval)
			{
				ShowOneDropItem();
				++index;
			}
			yield return null;
		}
	}
	
	void ShowOneDropItem()
	{
		int totalCount = ShowCoinCount + DropItemList.Count;
		// This is a weighted pick over one index range: with 60 coins and 20 items, indices 0–59
		// give a coin and 60–79 give item index−60.
		int randomPos = UnityEngine.Random.Range(0, totalCount);
		
		if(randomPos < ShowCoinCount)
		{
			// An item id of -1 marks a coin.
			DropItem(transform.position, -1, -1);
			--ShowCoinCount;
		}
		else
		{
			DropListItem item = DropItemList[randomPos - ShowCoinCount];
			DropItem(transform.position, item.itemID, item.Quality);
			DropItemList.RemoveAt(randomPos - ShowCoinCount);
		}
		
	}
	
	
	protected void DropItem( Vector3 kPos, int itemid, int iQuility)
    {
		string dropBaseName = "qianbiDrop01/GoldCoin";
		
		ResLoadParams param = new ResLoadParams();
		param.pos = kPos;
		param.userdata0 = itemid;
		param.userdata1 = iQuility;
		// The landing point is computed now and carried in userdata3 to OnDropItem.
		param.userdata3 = getDropPoint(kPos);

        if ( itemid != -1 )
		{
	        // Quality picks the model suffix, clamped to at least 1: quality 0 or 1 gives
	        // drop_treasureDrop01, and 3 gives drop_treasureDrop03.
	        dropBaseName = "treasureDrop01/drop_treasureDrop0" + Mathf.Max (iQuility, 1);
		}

        param.userdata2 = dropBaseName;

		// The path is the pool key; an inactive pooled object is reused first.
		if(DropItemTempList.ContainsKey(param.userdata2.ToString()))
		{
			List<GameObject> DropItems = DropItemTempList[param.userdata2.ToString()];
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
					// When every pooled object is in use, the first one is cloned and kept;
					// OnDropItem then resets the clone.
					GameObject obj = GameObject.Instantiate(DropItems[0]);
           			DropItems.Add(obj);
           			OnDropItem(param, obj);
				}
			}
			else
			{
				// A pool whose first object was destroyed, or still loading, is emptied and the model reloaded.
				DropItemTempList[param.userdata2.ToString()] = new List<GameObject>();
				ResourceMgr.Instance.LoadModel("Model/drop/" + dropBaseName, OnLoadDropItem, param);
			}
		}
		else
		{
			ResourceMgr.Instance.LoadModel("Model/drop/" + dropBaseName, OnLoadDropItem, param);
		}
    }
	
	/// <summary>
	/// Runs when a load finishes: one new instance is appended to the path's pool, creating the
	/// list if absent, and then dropped.
	/// </summary>
	void OnLoadDropItem(ResLoadParams kParam, UnityEngine.Object kObj)
	{
	    GameObject dropitem = (GameObject)GameObject.Instantiate(kObj);
		if(DropItemTempList.ContainsKey(kParam.userdata2.ToString()))
		{
			DropItemTempList[kParam.userdata2.ToString()].Add(dropitem);
			OnDropItem(kParam, dropitem);
		}
		else
		{
			List<GameObject> dropitems = new List<GameObject>();
			dropitems.Add(dropitem);
			DropItemTempList.Add(kParam.userdata2.ToString(), dropitems);
			OnDropItem(kParam, dropitem);
		}
	}
	
	/// <summary>
	/// Places the object at the chest position and resets its sdDropItem. It then sets the raycast
	/// destination, assigns the item id unless it is a coin, activates the object and plays the
	/// clip unless sound is hidden.
	/// </summary>
	void OnDropItem(ResLoadParams kParam, GameObject kObj)
	{
		if (kObj == null)
			return;

		GameObject Obj = kObj;
		Obj.transform.position = kParam.pos;
		Obj.transform.rotation = kParam.rot;

		if (Obj != null)
		{
			// The drop model must carry sdDropItem, or the next line throws.
			sdDropItem dropItem = Obj.GetComponent<sdDropItem>();
			dropItem.Reset();
			dropItem.SetDest((Vector3)kParam.userdata3);

            int iItemid = (int)kParam.userdata0;
            if ( iItemid != -1 )
                dropItem.SetItemId(iItemid);

            Obj.gameObject.SetActive(true);
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            if(!QualityManager.HideSound)
            {
                audioSource.PlayOneShot(audioSource.clip);
            }
		}

    }
	
	private Vector3 getRandomDropDirection()
	{
		// The integer Range gives a yaw of 0–359 degrees; the length is scaled by
		// RandomLengthMin/Max.
		return Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0) * Vector3.forward * UnityEngine.Random.Range(100*RandomLengthMin, 200*RandomLengthMax) * 0.01f;
	}

    /// <summary>
    /// Casts straight down from 2 units above a random offset, trying up to eight offsets (index
    /// 0–7), and returns the first hit. If all eight miss, it logs an error and returns an
    /// unprojected random point.
    /// </summary>
    private Vector3 getDropPoint( Vector3 kPos)
    {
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
            // Inverting the mask makes the ray hit every layer except Monster, Player and Pet, so
            // drops land on ground, not on actors.
            iLayerMask = ~iLayerMask;
            bFind = Physics.Raycast(kRay, out kRaycast, 100000.0f, iLayerMask);
            if (bFind)
            {
                return kRaycast.point;
            }

            if (index == 7)
            {
                Debug.LogError("掉落位置错误");
                return kPos + getRandomDropDirection();
            }
            index++;
        }
        return Vector3.zero;
    }
	
	public static void ForceCollect()
	{
		if(ForceCollectDropItemsEvent != null) ForceCollectDropItemsEvent();
	}
}

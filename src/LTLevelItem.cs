/*
 * Drives one level node on a level map. Awake registers the node with NewLevelManger, and
 * OnDestroy unregisters it. Each OnEnable finds this node's entry in sdLevelInfo.levelInfos by its
 * computed level ID, switches between the locked and unlocked visuals and colours the stars, then
 * runs DoUnlockAni one frame later. A click passes through several lock checks and an optional
 * combat-improvement prompt from the manager before the node is highlighted and the level target
 * UI opens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public partial class LTLevelItem : MonoBehaviour {


	/// <summary>
	/// With -1, Awake shows the item only while the PlayerPrefs key FirstBoxReward is still 0, and
	/// GetLevelID gives a negative ID (index 0 gives -1000 + 60 + 1 = -939).
	/// </summary>
	public int m_BattleID = -1; //BattleGround ID
	/// <summary>
	/// Folded into the range 1..6 by GetLevelID; OnClick refuses any value above 30.
	/// </summary>
	public int m_LeveIndex = 0; //每个BattleGround 下的LeveIndex
	/// <summary>
	/// Set to 1 in Awake, so every level ID ends in the digit 1.
	/// </summary>
	private int m_Difficulty;
	public GameObject LockGO;		//关卡未解锁的状态
	public GameObject UnLockGO;	   //关卡已解锁的状态
	public Image bossIcon;
	public Image[] stars;
	private Button m_Button;
	/// <summary>
	/// Copied from the matching level entry's valid flag; if no entry matches, it keeps its
	/// previous value.
	/// </summary>
	private bool m_IsButtonValid;
	/// <summary>
	/// While true, clicks are silently ignored unless the manager's IsQuickStartBtn is set.
	/// </summary>
	private bool isLockBtn;
	/// <summary>
	/// 关卡高亮背景
	/// </summary>
	public GameObject highLightGO;
	/// <summary>
	/// 锁定boss 图片的参数
	/// </summary>
	private float shakeTime = 1f;
	private float showTime = 1f;
	private Sequence mSeq;

	private Vector3 prePos;

	private Tween bossAni;
	private Tweener bossIconAni;

	public void Awake()
	{
		m_Difficulty = 1;
		
		//register click event
		m_Button = GetComponent<Button>();
		if(m_Button)
			m_Button.onClick.AddListener(OnClick);

		if (m_BattleID == -1) {
			if(PlayerPrefs.GetInt("FirstBoxReward",0) == 0)
			{
				gameObject.SetActive(true);
			}
			else{
				gameObject.SetActive(false);
			}
		}
		// Paired with DeleteLevelItem in OnDestroy.
		Singleton<NewLevelManger>.Instance.InitLevelItem(this);
	}

	public void OnEnable()
	{
		RefreshLeveItem();
	}
	
	public void OnDestroy()
	{
		if(m_Button)
			m_Button.onClick.RemoveListener(OnClick);

		// The manager may already be gone during teardown, so unregistering is skipped when the
		// instance is null.
		if (Singleton<NewLevelManger>.Instance != null) {
			Singleton<NewLevelManger>.Instance.DeleteLevelItem (this);
		}
	}


	/// <summary>
	/// 刷新关卡信息
	/// </summary>
	public void RefreshLeveItem()
	{
		// With no level data loaded, the whole refresh is skipped, including the unlock animation.
		LevelItem[] levelItemArr = sdLevelInfo.levelInfos;
		if(levelItemArr == null)
			return;
		
		int levelID = GetLevelID();
		for(int i = 0;i < levelItemArr.Length;i++)
		{
			LevelItem levelItem = levelItemArr[i];
			if(levelItem.levelID == levelID)
			{
				//lock
				LockGO.SetActive(!levelItem.valid);
				UnLockGO.SetActive(levelItem.valid);

				//crystal
				int crystal = levelItem.crystal;
				m_IsButtonValid = levelItem.valid;
				if(levelItem.valid)
				{
					for(int j = 0;j < stars.Length;j++)
					{
						// Stars on locked levels are left as they were. For example, with crystal
						// 2 and three stars, the first two turn yellow and the third grey; with
						// crystal 0 or less, all stars are grey.
						if(crystal <= 0)
						{
							stars[j].SetSpriteByName("PanelAtlas/LeveMapAtlas","levelmap_huise");
						}
						else{//设置星级显示状态
							if(j < crystal)
								stars[j].SetSpriteByName("PanelAtlas/LeveMapAtlas","levelmap_huangse");
							else
								stars[j].SetSpriteByName("PanelAtlas/LeveMapAtlas","levelmap_huise");
						}
					}
				}
				
				break;
			}
		}

		// The highlight is looked up again on each refresh and hidden, so only a clicked node
		// shows it.
		if(UnLockGO.gameObject.activeInHierarchy)
		{
			highLightGO = UnLockGO.transform.FindChild("LevelBG").gameObject;
			highLightGO.SetActive(false);
		}
        StartCoroutine(ShowUnlockAni());
	}
	
	private IEnumerator ShowUnlockAni()
	{
		yield return null;
		DoUnlockAni ();
	}
	
	public void OnClick()
	{
		if (m_LeveIndex > 30) {
			sdUICharacter.Instance.ShowMsgLine (LanguageManager.GetString ("Locking"), MSGCOLOR.Yellow);
			return;
		}
		if (!Singleton<NewLevelManger>.Instance.IsQuickStartBtn && isLockBtn) {
			return;
		}
		if(!m_IsButtonValid) {
			sdUICharacter.Instance.ShowMsgLine (LanguageManager.GetString ("Locking"), MSGCOLOR.Yellow);
			return;
		}
		// A true result means the manager showed its prompt. That prompt's second callback then
		// does the same highlight and target-UI steps as the direct path below.
		if (Singleton<NewLevelManger>.Instance.ShowImproveCombatUI (GetLevelID (), () => {
			Singleton<NewLevelManger>.Instance.ConfirmCallback();
		}, () => {
			highLightGO.SetActive(true);
			sdUICharacter.Instance.ShowLTLevelTargetUI(GetLevelID(),m_LeveIndex,highLightGO);
		})) {
			return;
		}
		highLightGO.SetActive(true);
		sdUICharacter.Instance.ShowLTLevelTargetUI(GetLevelID(),m_LeveIndex,highLightGO);
	}
	
	/// <summary>
	/// Example: battle 3, index 8 gives 8 % 6 = 2, so 3000 + 20 + 1 = 3021; index 12 gives a
	/// remainder of 0, which becomes 6, so the ID is 3061.
	/// </summary>
	public int GetLevelID()
	{
		int tempLeveIndex = m_LeveIndex % 6;
		if (tempLeveIndex == 0) {
			tempLeveIndex = 6;
		}
		return m_BattleID * 1000 + tempLeveIndex * 10 + m_Difficulty ;
	}

	/// <summary>
	/// An Inspector context-menu entry that runs TestSet one frame later.
	/// </summary>
	[ContextMenu("PlayAni")]
	private void set()
	{
		CoroutineHelper.StartYieldWaitFramesCallback (1, TestSet);
	}
}

/*
 * Part of a seven-day login reward panel. Awake pushes the panel far back along z and fills seven
 * reward entries, one per day. The collect button reports the current loginDay and that day's
 * entry to SevenDayRewardManager, then redraws through Init. The two inspector test buttons
 * advance loginDay and redraw with different flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class LTSevenDayRewardUI : RPGPanelBase<LTSevenDayRewardUI>
{
    private List<LTPushManager.ItemCount> m_listRewards;
    
	[HowinInspectorButton("测试1", "TestDay")]
    public bool testButton;

	[HowinInspectorButton("测试2", "TestDay2")]
    public bool testButton1;
	private int loginDay = 1;

	private Material m_GrayMaterail;
    private Material GrayMaterial
    {
        get
        {
            if (m_GrayMaterail == null)
            {
                // The material is loaded on first read and cached, so later reads reuse the same
                // instance.
                m_GrayMaterail = Resources.Load("uishader/DefaultGray") as Material;
            }

            return m_GrayMaterail;
        }
    }

    private Tweener floatTween;
    
	public override void Awake()
    {
        base.Awake();
        this.transform.localPosition = Vector3.back * 6000;
        m_listRewards = new List<LTPushManager.ItemCount>(){
			new LTPushManager.ItemCount(100, 200),
			new LTPushManager.ItemCount(102, 88),
			new LTPushManager.ItemCount(201, 20),
			new LTPushManager.ItemCount(205, 30),
			new LTPushManager.ItemCount(100, 500),
			new LTPushManager.ItemCount(211, 40),
			new LTPushManager.ItemCount(102, 66),
		};
    }

    public void OnClickGetReward()
    {
        // loginDay is 1-based, so day 1 takes entry 0, and it must stay within 1..7 to index the
        // seven entries.
        SevenDayRewardManager.onGetSevenDayReward(loginDay, m_listRewards[loginDay - 1]);
        Init(loginDay, true, false);
    }

    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "collect")
        {
            OnClickGetReward();
        }
        else if (btn.name == "CloseBtn")
        {
            gameObject.SetActive(false);
        }
    }

    public void TestDay()
    {
        Init(loginDay += 1, true, true);
    }

    public void TestDay2()
    {
        Init(loginDay += 1, false, true);
    }
}

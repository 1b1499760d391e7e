using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class LTSevenDayRewardUI
{
    // Draws the seven day slots ("Day1".."Day7", each with "Icon", "Count", "Got"): the rewards, the claimed
    // days greyed and marked, the shown day floating; "collect" while its reward is still to take, else
    // "collected". A test replay past day 7 starts again at day 1.
    public void Init(int day, bool isGet, bool isTest = false)
    {
        if (isTest && day > m_listRewards.Count)
            day = 1;
        loginDay = day;
        int claimed = isGet ? day : day - 1;
        for (int i = 0; i < m_listRewards.Count; i++)
        {
            Transform slot = getPanelObject("Day" + (i + 1));
            Hashtable item = sdConfDataMgr.Instance().GetItemById(m_listRewards[i].itemID.ToString());
            Image icon = slot.Find("Icon").GetComponent<Image>();
            icon.SetSpriteByName(item["IconPath"].ToString());
            icon.material = i < claimed ? GrayMaterial : null;
            slot.Find("Count").GetComponent<Text>().text = "x" + m_listRewards[i].Count;
            slot.Find("Got").gameObject.SetActive(i < claimed);
        }
        getPanelObject("collect").gameObject.SetActive(!isGet);
        getPanelObject("collected").gameObject.SetActive(isGet);
        if (floatTween != null)
        {
            floatTween.Rewind();
            floatTween.Kill();
        }
        Transform current = getPanelObject("Day" + day);
        floatTween = current.DOLocalMoveY(current.localPosition.y + 10f, 0.6f).SetLoops(-1, LoopType.Yoyo);
    }
}

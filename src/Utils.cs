/*
 * Converts item data between the client item object and the HeaderProto network item, packs and
 * unpacks '|'-separated integer lists, works out upgrade experience from config tables and formats
 * error codes. Every member is a static helper with no shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class Utils
{
	/// <summary>
	/// Empty pieces are dropped, so "3||5|" gives [3,5]. A string with no pieces gives null rather
	/// than an empty list, and any piece that is not an integer makes int.Parse throw.
	/// </summary>
	public static List<int> Split(string context)
	{
		string[] pieces = context.Split(new char[]
		{
			'|'
		}, StringSplitOptions.RemoveEmptyEntries);
		if (pieces.Length == 0)
		{
			return null;
		}
		List<int> list = new List<int>();
		foreach (string s in pieces)
		{
			list.Add(int.Parse(s));
		}
		return list;
	}

	public static string GetGemStr(HeaderProto.SXITEM item)
	{
		string gemStr = string.Empty;
		// This builds the format Split reads back: gem IDs 101 and 205 give "101|205". A null item
		// gives an empty string.
		for (int i = 0; item != null && i < item.m_GEMCount; i++)
		{
			gemStr += item.m_GEM[i].m_TID;
			if (i != item.m_GEMCount - 1)
			{
				gemStr += "|";
			}
		}
		return gemStr;
	}

	public static HeaderProto.SXITEM sdGameItemToSXITEM(sdGameItem item)
	{
		HeaderProto.SXITEM sxitem = new HeaderProto.SXITEM();
		sxitem.m_LK = (byte)(item.isLock ? 1 : 0);
		sxitem.m_TID = item.templateID;
		sxitem.m_UID = item.instanceID;
		sxitem.m_UP = item.upLevel;
		sxitem.m_CT = item.count;
		sxitem.m_EXP = item.upExp;
		sxitem.m_GEMCount = (ushort)item.gemNum;
		sxitem.m_GEM = new HeaderProto.SXGEM[item.gemNum];
		for (int i = 0; i < item.gemNum; i++)
		{
			sxitem.m_GEM[i] = new HeaderProto.SXGEM();
			sxitem.m_GEM[i].m_TID = item.gemList[i];
		}
		return sxitem;
	}

	public static int GetItemExp(ulong uid, int lv)
	{
		sdGameItem item = Singleton<sdGameItemMgr>.Instance.getItem(uid);
		Hashtable itemUp = sdConfDataMgr.Instance().GetItemUp(item.templateID.ToString(), lv);
		Hashtable itemById = sdConfDataMgr.Instance().GetItemById(item.templateID.ToString());
		if (itemUp != null)
		{
			// UpBaseExp is in ten-thousandths, so 5000 gives 0.5, and an UpExp of 200 then yields
			// 100. The int cast truncates toward zero.
			float baseExpRate = float.Parse(itemById["UpBaseExp"].ToString()) / 10000f;
			return (int)(float.Parse(itemUp["UpExp"].ToString()) * baseExpRate);
		}
		return 0;
	}

	public static string ErrorString(uint iErrorCode)
	{
		return "ErrorID=" + iErrorCode;
	}
}

/*
 * Loads a level drop table from XML into nested hashtables and rolls random item drops from it.
 * LoadLevelDropsTable hands OnLoadLevelDrops to the resource manager as its callback, and that
 * callback rebuilds mLevelDropInfos. GetDropItems reads the "drop" list stored there, so it must
 * run after loading. A roll finds the Drop by ID and shuffles its groups. It keeps each group by
 * its GroupPer chance and takes one item per kept group from GetItemID, until DropCount items are
 * gathered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class sdResourceDependenceTable : TSingleton<sdResourceDependenceTable>
{
    /// <summary>
    /// Holds one key, "drop", which maps to a List&lt;Hashtable&gt; with one table per Drop
    /// element. Each Drop table has its attributes and "DropGroup", a list of group tables. Each
    /// group table has its attributes and "DropItem", a list of item tables. Attribute values are
    /// strings.
    /// </summary>
    public Hashtable mLevelDropInfos = new Hashtable();

    public sdResourceDependenceTable()
    {
	
	}

    public void LoadLevelDropsTable(string kPath, bool bTestMode)
    {
        // The table is filled only when the resource manager calls OnLoadLevelDrops with the text
        // asset.
        Singleton<ResourceMgr>.Instance.LoadTextAsset(kPath, OnLoadLevelDrops);
    }

    public void OnLoadLevelDrops(TextAsset kText)
    {
        Hashtable infos = null;
        // Clearing the table and adding the "drop" list before parsing means a reload replaces the
        // old data. A file without a Drops root still leaves an empty list.
        mLevelDropInfos.Clear();
        infos = mLevelDropInfos;
        List<Hashtable> list = new List<Hashtable>();
        infos.Add("drop", list);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(kText.text);
        XmlNode root = xmlDoc.SelectSingleNode("Drops");
        if (root == null)
        {
            return;
        }

        string[] DropAttri = { 
                                  "DropID", 
                                  "DropShow", 
                                  "DropCount",
                                  "DropType"
                              };

        string[] GroupAttri = { 
                                   "GroupID",
                                   "GroupShow",
                                   "GroupPer"
                               };

        string[] ItemAttri = {
                                 "ItemID",
                                 "ItemShow",
                                 "ItemMinCount",
                                 "ItemMaxCount",
                                 "ItemPer"
                             };

        XmlNodeList nodeList = root.ChildNodes;
        foreach (XmlNode node in nodeList)
        {
            // Only element children are read, here and in the inner loops; comment or text nodes
            // are skipped.
            XmlElement element = node as XmlElement;
            Hashtable table = new Hashtable();
            // Drop attributes are copied only when present, but group and item attributes are
            // always added.
            if (element != null && element.Name.Equals("Drop"))
            {
                for (int i = 0; i < DropAttri.Length; i++)
                {
                    if (element.HasAttribute(DropAttri[i]))
                    {
                        table.Add(DropAttri[i], element.GetAttribute(DropAttri[i]));
                    }
                }

                XmlNodeList dropGroupNodeList = element.ChildNodes;
                List<Hashtable> dropGroupList = new List<Hashtable>();
                table.Add("DropGroup", dropGroupList);
                foreach (XmlNode groupNode in dropGroupNodeList)
                {
                    XmlElement groupElement = groupNode as XmlElement;
                    if (groupElement != null && groupElement.Name.Equals("DropGroup"))
                    {
                        Hashtable dropGroupTable = new Hashtable();
                        List<Hashtable> dropItemList = new List<Hashtable>();
                        dropGroupTable.Add("DropItem", dropItemList);
                        for (int i = 0; i < GroupAttri.Length; i++)
                        {
                            dropGroupTable.Add(GroupAttri[i], groupElement.GetAttribute(GroupAttri[i]));
                        }

                        XmlNodeList dropItemNodeList = groupElement.ChildNodes;
                        foreach (XmlNode itemNode in dropItemNodeList)
                        {
                            XmlElement itemElement = itemNode as XmlElement;
                            if (itemElement != null && itemElement.Name.Equals("DropItem"))
                            {
                                Hashtable dropItemTable = new Hashtable();
                                for (int i = 0; i < ItemAttri.Length; i++)
                                {
                                    dropItemTable.Add(ItemAttri[i], itemElement.GetAttribute(ItemAttri[i]));
                                }

                                dropItemList.Add(dropItemTable);
                            }
                        }

                        dropGroupList.Add(dropGroupTable);
                    }
                }

                // A Drop is listed only after its groups and items are filled in. Elements with
                // other names are ignored at every level.
                list.Add(table);
            }
        }
    }

    public List<Hashtable> GetDropItems(int dropId,int job)
    {
        List<Hashtable> itemList = new List<Hashtable>();
        Hashtable dropList = null;

        List<Hashtable> dropInfoList = (List<Hashtable>)mLevelDropInfos["drop"];
        // The first Drop whose DropID parses to dropId is used. int.Parse runs on every entry
        // before the match, so each of them needs a numeric DropID.
        for (int i = 0;i < dropInfoList.Count;i += 1)
        {
            Hashtable dropInfo = dropInfoList[i];
            if (int.Parse(dropInfo["DropID"] as string) == dropId)
            {
                dropList = dropInfo;
                break;
            }
        }

        if (dropList != null)
        {
            // Shuffling first means that, when DropCount caps the result, the groups that get a
            // chance change from roll to roll instead of following the file's order.
            List<Hashtable> groupList = RandomDropOrder((List<Hashtable>)dropList["DropGroup"]);
            int dropCount = int.Parse(dropList["DropCount"].ToString());
            for (int i = 0; i < groupList.Count; i += 1)
            {
                // Each kept group adds one item. For example, DropCount 2 with three groups at
                // GroupPer 10000 returns items from the first two groups of the shuffle.
                if (itemList.Count >= dropCount)
                {
                    break;
                }

                // GroupPer is a chance out of 10000. The roll is 0 to 9999, and the group is
                // skipped when the roll is at least GroupPer, so 2500 keeps a group a quarter of
                // the time and 10000 always keeps it.
                if (UnityEngine.Random.Range(0, 10000) >= int.Parse(groupList[i]["GroupPer"].ToString()))
                {
                    continue;
                }

                Hashtable groupInfo = groupList[i];
                List<Hashtable> groupItemList = (List<Hashtable>)groupInfo["DropItem"];
                

				Hashtable itemTable = GetItemID (groupItemList, job);
                if (itemTable != null)
                {
                    itemList.Add(itemTable);
                }
            }
        }

        return itemList;
    }

    //对掉落组数据列表进行随机排序
    private List<Hashtable> RandomDropOrder(List<Hashtable> dropGroupList)
    {
        // Works on a copy so the stored list keeps its order. Drawing a random remaining entry and
        // removing it, until none are left, gives every ordering the same chance.
        List<Hashtable> listCopy = dropGroupList.GetRange(0, dropGroupList.Count);
        List<Hashtable> randomList = new List<Hashtable>();
        while (listCopy.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, listCopy.Count);
            randomList.Add(listCopy[randomIndex]);
            listCopy.RemoveAt(randomIndex);
        }

        return randomList;
    }

    public Hashtable GetItemID(List<Hashtable> list,int job)
    {
        int totalNum = list.Count;
        Hashtable infoPack = new Hashtable();

        
        // One item is picked uniformly from the group; an empty group leaves no entry to index.
        int randomIndex = UnityEngine.Random.Range(0, totalNum);
        Hashtable randomHash = list[randomIndex];

			//掉落信息中加入物品ID
			infoPack.Add ("ItemID", randomHash ["ItemID"] as string);
			int minCount = int.Parse (randomHash ["ItemMinCount"] as string);
			// The integer Random.Range excludes its upper end, so max + 1: min 1 and max 3 give 1, 2
			// or 3. When min >= max, the count is max.
			int maxCount = int.Parse (randomHash ["ItemMaxCount"] as string);
			//掉落信息中加入物品数量
			infoPack.Add ("Count", ((minCount >= maxCount) ? maxCount : UnityEngine.Random.Range (minCount, maxCount + 1)).ToString());
			// Returns a new table that holds only ItemID and Count, both as strings.
			return infoPack;
    }
	
	
}

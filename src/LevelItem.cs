using System;
using System.Collections;

// A level: its config row (levelProp) and the role's progress on it. Sorts by level id.
public class LevelItem : IComparable<LevelItem>
{
    public int levelID;
    public bool valid;
    public int crystal;
    public int usedTimes;
    public int[] StarList = new int[3];
    public Hashtable levelProp;

    public int CompareTo(LevelItem other)
    {
        return levelID.CompareTo(other.levelID);
    }
}

/*
 * Builds a Chronos clock tree on first access to Player, Pet or Monster: a new Timekeeper object
 * with a Root global clock, and one child clock for each of the three groups. Each TimeControlVO
 * wraps one clock, pausing it and binding GameObjects to it through a Timeline in global mode.
 */
using UnityEngine;
using Chronos;

public class TimeControlVO
{
    GlobalClock clock;
    public TimeControlVO(string key, GlobalClock parent)
    {
        clock = Singleton<Timekeeper>.instance.AddClock(key);
        clock.parent = parent;
    }

    public void Pause(bool pause)
    {
        clock.paused = pause;
    }

    public Timeline AddTimeLine(GameObject obj)
    {
        Timeline timeline = obj.GetComponent<Timeline>();
        // An existing Timeline is returned unchanged, with its own mode and clock key; only a
        // newly added one is bound to this clock.
        if(timeline == null)
        {
            timeline = obj.AddComponent<Timeline>();
			timeline.mode = TimelineMode.Global;
			timeline.globalClockKey = clock.key;
		}
        return timeline;
    }
}

public class TimeControlUtil : TSingleton<TimeControlUtil> {

    GlobalClock root;
    TimeControlVO player = null;
    public TimeControlVO Player
    {
        get
        {
            CheckTimekeeper();
            return player;
        }
    }
    TimeControlVO pet = null;
    public TimeControlVO Pet
    {
        get
        {
            CheckTimekeeper();
            return pet;
        }
    }
    TimeControlVO monster = null;
    public TimeControlVO Monster
    {
        get
        {
            CheckTimekeeper();
            return monster;
        }
    }

    void CheckTimekeeper()
    {
        // Once any Timekeeper exists, no clocks are built here, so the three wrappers stay null if
        // that Timekeeper came from elsewhere.
        if (Singleton<Timekeeper>.instantiated)
            return;

        GameObject timekeeperObject = new GameObject("Timekeeper");
        Timekeeper timekeeper = timekeeperObject.AddComponent<Timekeeper>();

        root = timekeeper.AddClock("Root");

        player = new TimeControlVO("Player", root);
        pet = new TimeControlVO("Pet", root);
        monster = new TimeControlVO("Monster", root);

    }
}

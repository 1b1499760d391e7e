using System.Collections;

// Scene objects a guide or movie hides, by name.
public class sdGuideMgr : Singleton<sdGuideMgr>
{
    public Hashtable hideList = new Hashtable();
}

/*
 * Battle system subclass whose init always succeeds and whose finl does nothing.
 */
using UnityEngine;

public class sdRemoteSystem : sdBattleSystem
{
    public sdRemoteSystem()
    {
    }

    override public bool init()
    {
        return true;
    }

    override public void finl()
    {
    }
}

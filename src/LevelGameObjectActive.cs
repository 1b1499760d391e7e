//  触发器,管理物体active
using System;
using UnityEngine;
using Random = System.Random;

public class LevelGameObjectActive : sdTriggerReceiver
{
    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        base.OnTriggerHitted(obj, param);

        // The fourth trigger parameter selects the state: 1 activates this object, 0 deactivates
        // it, and any other value leaves it unchanged.
        if (param[3] == 1)
        {
            gameObject.SetActive(true);
        }
        else if(param[3] == 0)
        {
            gameObject.SetActive(false);
        }
    }
}

using HeaderProto;
using UnityEngine;

// A group of the level's monsters: the sdGameMonster objects below it.
public class sdLevelArea : MonoBehaviour
{
    public void SetMonsterStatus(ECreatureActionState[] states, bool add)
    {
        foreach (sdGameMonster m in GetComponentsInChildren<sdGameMonster>())
            foreach (ECreatureActionState s in states)
            {
                if (add) m.AddDebuffState(s);
                else m.RemoveDebuffState(s);
            }
    }
}

//一个是会发送攻击完成消息给副本,推图副本需要用到

using UnityEngine;
using System.Collections;

public class PassiveStateEndAble : PassiveState 
{
  

    public PassiveStateEndAble(Hashtable data)
        : base(data)
    {
     
    }

    /// <summary>
    /// Static, so once any player instance has sent PlayerSkillEnd, no instance sends it again
    /// while this flag stays true.
    /// </summary>
    public static bool isEnd = false;
    public override void Enter(sdGameActor _gameActor)
    {
        base.Enter(_gameActor);
        // Checked on entry and again on every update, so the message goes out on the first frame
        // that tuiTuEnd exists.
        CheckTuiTuEnd(_gameActor);
    }

    public override void Update(sdGameActor _gameActor)
    {
        base.Update(_gameActor);
        CheckTuiTuEnd(_gameActor);
    }
    /// <summary>
    /// 检测技能结束
    /// </summary>
    /// <param name="_gameActor"></param>
    private void CheckTuiTuEnd(sdGameActor _gameActor)
    {
        // Only player actors report the end; monsters and pets return here.
        if(_gameActor.GetActorType() != ActorType.AT_Player)
        {
            return;
        }

        if (isEnd)
        {
            return;
        }

        if (sdGameLevel.instance.tuiTuEnd != null)
        {
            isEnd = true;
            sdGameLevel.instance.tuiTuEnd.PlayerSkillEnd();
        }
    }
 }

/*
 * Plain data holder for one teleport: point index, action chance, timings, cast center, state
 * fields, move speed and the casting actor.
 */
using UnityEngine;


public class TeleportInfo {

	public int Type;//第几个传送点
	public int PlayActionProbality = 10000;//本次传送是否播放开启门挥手动作
    public float MoveTime = -1;//开门，出来，关门  移动用时
    public float StayTime = -1;//开门 延迟启动机关
    public Vector3 castCenter = Vector3.zero;
    public bool TeleportState = false;
    public int state = 0;
    public float MoveSpeed = 0;
    public bool forwardTP = false;
    public sdActorInterface castActor;
}

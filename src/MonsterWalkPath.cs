/*
 * Patrols a monster over pointData in loop, random or ping-pong order, alternating between waiting
 * and moving. DoEnterState resets timers and counters. The state calls UpdateState each frame. A
 * reached point triggers the mode's next-point method, which ends rounds through RoundEnd.
 * RoundEnd and MoveWait may stop movement, and DelayHandler restarts it after the wait.
 */
using UnityEngine;

public class MonsterWalkPath : MonoBehaviour
{
    [HowinInspectorLabel("是否编辑点")]
    public bool isEditorPoint = true;
    [HowinInspectorLabel("是否吸附")]
    public bool isAutoSite = true;

    public Vector3[] pointData; // 路径点
    private sdPathWalkBehaviourState.PathWalkVO pathWalkVO;  // sd路径脚本的数据
    private sdGameMonster monster;          // 怪物对象

    private bool isMove;        // 是否移动状态
    private float delayTimeCurr;    // 当前等待时间
    private int toPointId = 0;      // 目标点id
    private bool PingPongDirection = true;
    private int roundCount;         // 次数计数器
    private int[] randomArr;


    public void DoEnterState(sdPathWalkBehaviourState.PathWalkVO pathWalkVOVal)
    {
        // PingPongDirection and randomArr are not reset here, so they carry over from a previous
        // entry.
        monster = GetComponent<sdGameMonster>();
        pathWalkVO = pathWalkVOVal;
        isMove = false;
        delayTimeCurr = pathWalkVO.delayTime;
        // A positive count stops the patrol after that many rounds, 0 never moves, and a negative
        // count never reaches zero and patrols endlessly.
        roundCount = pathWalkVO.count;
        toPointId = 0;
        this.enabled = true;
    }

    public void DoLeaveState()
    {
        this.enabled = false;
    }

    public void UpdateState()
    {
        if (pointData.Length <= 0)
            return;
        if (roundCount == 0)
            return;
        if (isMove)
        {
            // 移动逻辑
            MoveHandle();
        }
        else
        {
            // 延迟等待逻辑
            DelayHandler();
        }
    }

    /// <summary>
    /// 逻辑处理
    /// </summary>
    private void MoveHandle()
    {
        float distance = Vector3.Distance(pointData[toPointId], transform.position);
        // The direction is set toward the point just reached. The new target set below takes
        // effect next frame. Distance is full 3D, unlike the flattened check in MonsterAwayPath.
        UpdateMoveVec();
        if (distance <= 1f)
        {
            switch (pathWalkVO.pathWalkType)
            {
                case sdPathWalkBehaviourState.PathWalkType.Loop:
                    NextPointLoop();
                    break;
                case sdPathWalkBehaviourState.PathWalkType.Random:
                    RandomPointLoop();
                    break;
                case sdPathWalkBehaviourState.PathWalkType.Pingpong:
                    PingPongPointLoop();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 延迟处理
    /// </summary>
    private void DelayHandler()
    {
        delayTimeCurr -= Time.deltaTime;
        // delayTimeCurr stays at or below zero until MoveWait resets it, so with intervalTime 0
        // there is never a pause between points.
        if (delayTimeCurr <= 0f)
        {
            UpdateMoveVec();
        }
    }

    /// <summary>
    /// 逻辑
    /// </summary>
    private void NextPointLoop()
    {
        toPointId++;
        if (toPointId >= pointData.Length)
        {
            // Only the wrap back to index 0 counts as a round.
            toPointId = 0;
            RoundEnd();
        }
    }


    private void RandomPointLoop()
    {
        if (pointData.Length <= 1)
            StopMoveVec();

        if (randomArr == null)
        {
            // Sized once, from the point count at first use.
            randomArr = new int[pointData.Length - 1];
        }
        //filter index pos;

        int i = 0;
        // Collects every index except the current one. With 4 points at index 2, the choices are
        // 0, 1 or 3. Each pick ends a round.
        for (int j = 0; j < pointData.Length; j++)
        {
            if (toPointId == j)
            {
                continue;
            }
            randomArr[i] = j;
            i++;
        }
        if (randomArr.Length > 0)
            toPointId = randomArr[Random.Range(0, randomArr.Length)];


        RoundEnd();
    }

    private void PingPongPointLoop()
    {
        // Example with 3 points: 0→1→2, then 3 bounces to 1, down to 0, then -1 bounces to 1. Each
        // bounce ends a round; with one point the target stays 0.
        toPointId = PingPongDirection ? toPointId + 1 : toPointId - 1;
        if (toPointId >= pointData.Length)
        {
            PingPongDirection = false;
            toPointId = Mathf.Max(toPointId - 2, 0);
            RoundEnd();
        }
        else if (toPointId <= -1)
        {
            PingPongDirection = true;
            toPointId = Mathf.Min(toPointId + 2, pointData.Length - 1);
            RoundEnd();
        }
    }

    private void RoundEnd()
    {
        // Only positive counts are decremented. Reaching 0 stops the monster for good, because
        // UpdateState returns early.
        if (roundCount > 0)
        {
            roundCount--;
            if (roundCount == 0)
            {
                StopMoveVec();
            }
        }
        MoveWait();
    }

    private void MoveWait()
    {
        // With intervalTime above zero the monster halts, and DelayHandler resumes it after that
        // many seconds.
        if (pathWalkVO.intervalTime > 0)
        {
            delayTimeCurr = pathWalkVO.intervalTime;
            StopMoveVec();
        }
    }


    private void StopMoveVec()
    {
        isMove = false;
        monster._moveVector = Vector3.zero;
    }

    private void UpdateMoveVec()
    {
        isMove = true;
        // Unit direction, not flattened, so a height difference tilts the move vector.
        monster._moveVector = (pointData[toPointId] - transform.position).normalized;
    }
}

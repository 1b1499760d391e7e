/*
 * Drives a monster along a fixed list of ground points while the away state is active. Awake
 * snapshots the points once into pathVecList. DoEnterState resets the route and picks the first
 * target. The owning state calls UpdateState every frame to steer through monster._moveVector. In
 * sequential mode the monster is killed without drops when it passes the last point.
 */
using UnityEngine;

public class MonsterAwayPath : MonoBehaviour {

    [HowinInspectorLabel("目标点组")]
    public Transform pathTransParent;
    [Header("目标点列表")]
    public Transform[] pathTrnsList;
    private Vector3[] pathVecList;

    private Vector3 targetPos;
    
    private sdPathAwayBehaviourState.PathAwayVO pathAwayVO;

    private sdGameMonster monster;
    private bool isAway;
    private int pathInd = -1;

    private void Awake()
    {
        monster = GetComponent<sdGameMonster>();
        // Explicit transforms win. The parent's children are used only when the list is empty.
        // Positions are copied, so moving a point later has no effect.
        if (pathTrnsList.Length == 0)
        {
            if (pathTransParent != null)
            {
                pathVecList = new Vector3[pathTransParent.childCount];
                for (int i = 0; i < pathTransParent.childCount; i++)
                {
                    pathVecList[i] = pathTransParent.GetChild(i).position;
                }
            }
        }
        else
        {
            pathVecList = new Vector3[pathTrnsList.Length];
            for (int i = 0; i < pathTrnsList.Length; i++)
            {
                pathVecList[i] = pathTrnsList[i].position;
            }
        }
        // With no points the component disables itself.
        if (pathVecList == null || pathVecList.Length == 0)
        {
            //没有路径脚本
            this.enabled = false;
        }
    }

    public void DoEnterState(sdPathAwayBehaviourState.PathAwayVO pathAwayVO)
    {
        this.pathAwayVO = pathAwayVO;
        isAway = true;
        // -1 makes the sequential branch of NextPos start at index 0.
        pathInd = -1;
        NextPos();
    }

    public void DoLeaveState()
    {
        isAway = false;
    }

    public void UpdateState()
    {
        if (!isAway)
        {
            return;
        }

        var currentPos = monster.transform.position;
        // Matching the target's height to the monster's makes the 1-unit arrival test horizontal
        // only.
        targetPos.y = currentPos.y;
        if (Vector3.Distance(currentPos, targetPos) < 1)
        {
            //下个目标点
            NextPos();
        }
        // NextPos may have ended the path and killed the monster, so steering stops here.
        if (!isAway)
        {
            return;
        }
        targetPos.y = currentPos.y;
        monster._moveVector = (targetPos - currentPos).normalized;
    }

    /// <summary>
    /// 下一个目标点
    /// </summary>
    private void NextPos()
    {
        if (pathAwayVO.pathAwayType == sdPathAwayBehaviourState.PathAwayType.Random)
        {
            // Random mode can pick the same point again, and never ends on its own.
            pathInd = Random.Range(0, pathVecList.Length);
        }
        else
        {
            // With 3 points the indices go 0, 1, 2. Reaching index 3 kills the monster.
            pathInd = pathInd < 0 ? 0 : pathInd + 1;
            if (pathInd >= pathVecList.Length)
            {
                //到达终点
                monster.NoDropKill();
                isAway = false;
                return;
            }
        }
        targetPos = pathVecList[pathInd];

        // Jitter is applied independently on x and z, so the target lands within a square of
        // ±radius.
        if (pathAwayVO.radius > 0)
        {
            targetPos.x += Random.Range(-pathAwayVO.radius, pathAwayVO.radius);
            targetPos.z += Random.Range(-pathAwayVO.radius, pathAwayVO.radius);
        }
    }

    // Editor Method

    private void OnDrawGizmosSelected()
    {
        // monster is set only in Awake, so this is null until then.
        if (monster == null)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawLine(monster.transform.position, targetPos);
    }

}

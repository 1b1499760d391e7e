/*
 * Moves the owner along the path in the MonsterMoveComponent held by movePath and passes the
 * path's callbacks on as FSM events. OnEnter only resolves the moved object. Each OnUpdate first
 * binds the path if needed, which registers the callbacks and initializes the path with the
 * object's transform, then calls the line or spline attribute's Update with the speed scale. The
 * finish callback clears the binding, so the next update binds the path again and starts over
 * unless moveFinishEvent leaves the state.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions {

    [ActionCategory(ActionCategory.ActionCategory_XX)]
    public class MonsterMoveAction : FsmStateAction {

        [Title("移动对象")]
        [Tooltip("移动对象")]
        public FsmOwnerDefault gameObject;
        [Tooltip("移动路径")]
        [Title("移动路径")]
        public FsmObject movePath;
        [Title("移动速度比例")]
        [Tooltip("移动速度比例")]
        public FsmFloat speedToward;
        [Tooltip("移动改变事件")]
        [Title("移动改变事件")]
        public FsmEvent moveChangeEvent;
        [Title("移动结束事件")]
        [Tooltip("移动结束事件")]
        public FsmEvent moveFinishEvent;

        private GameObject selfObj;
        private MonsterMoveComponent pathConfig;

        public override void OnEnter() {
            selfObj = Fsm.GetOwnerDefaultTarget(gameObject);
        }

        public override void OnUpdate() {
            DoMove();
        }

        private void DoMove() {
            // The path is bound again when nothing is bound, when movePath now holds a different
            // component, or when the active attribute's finish callback is null.
            if (pathConfig == null || pathConfig != (movePath.Value as MonsterMoveComponent)) {
                InitPathConfig();
            }
            else {
                if(pathConfig.type == ObstacleMoveType.Line) {
                    if(pathConfig.moveObstacleAttribute.finishCallBack == null) {
                        InitPathConfig();
                    }
                }else if(pathConfig.type == ObstacleMoveType.Spline) {
                    if(pathConfig.splineObstacleAttribute.finishCallBack == null) {
                        InitPathConfig();
                    }
                }

            }
            if (pathConfig == null) { return; }
            float speed = 0;
            // If speedToward is unassigned, a scale of 1 is used.
            if(speedToward != null) {
                speed = speedToward.Value;
            }else {
                speed = 1;
            }
            switch (pathConfig.type) {
                case ObstacleMoveType.Line:
                    pathConfig.moveObstacleAttribute.Update(speed);
                    break;
                case ObstacleMoveType.Spline:
                    pathConfig.splineObstacleAttribute.Update(speed);
                    break;
            }
        }

        private void InitPathConfig() {
            pathConfig = (movePath.Value as MonsterMoveComponent);
            if (pathConfig == null) { return; }
            switch (pathConfig.type) {
                case ObstacleMoveType.Line:
                    pathConfig.moveObstacleAttribute.SetMoveFinishCallBack(OnMoveFinish);
                    pathConfig.moveObstacleAttribute.SetMoveChangeCallBack(OnMoveChange);
                    // Both arguments receive the moved object's transform. Only the line path is
                    // reset and measured here, and the value returned by GetTotalDis is not kept.
                    pathConfig.moveObstacleAttribute.Init(selfObj.transform, selfObj.transform);
                    pathConfig.moveObstacleAttribute.Reset();
                    pathConfig.moveObstacleAttribute.GetTotalDis();
                    break;
                case ObstacleMoveType.Spline:
                    pathConfig.splineObstacleAttribute.SetMoveFinishCallBack(OnMoveFinish);
                    pathConfig.splineObstacleAttribute.SetMoveChangeCallBack(OnMoveChange);
                    pathConfig.splineObstacleAttribute.Init(selfObj.transform, selfObj.transform);
                    break;
            }

        }

        private void OnMoveFinish() {
            // pathConfig is cleared before the event is raised, so the next DoMove calls
            // InitPathConfig again from scratch.
            pathConfig = null;

            Fsm.Event(moveFinishEvent);
        }

        private void OnMoveChange() {
            Fsm.Event(moveChangeEvent);
        }
    }
}

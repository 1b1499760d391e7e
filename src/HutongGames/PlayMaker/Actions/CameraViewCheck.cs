/*
 * Sends one event when the target's Renderer bounds intersect the main camera's view and another
 * when they do not. OnEnter caches the Renderer and Camera.main and checks once, finishing unless
 * everyFrame is set, in which case OnUpdate repeats the check each frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory(ActionCategory.ActionCategory_XX)]
    [Tooltip("检测是否在摄像机可视范围内")]
    public class CameraViewCheck : FsmStateAction {
        [Tooltip("被检测对象")]
        [RequiredField]
        public FsmOwnerDefault target;
        [Tooltip("进入摄像机范围事件")]
        public FsmEvent inViewEvent;
        [Tooltip("离开摄像机范围事件")]
        public FsmEvent outViewEvent;
        [Tooltip("每帧都执行")]
        public bool everyFrame = true;
        [Tooltip("事件只响应一次")]
        public bool onlyOnce = true;

        private GameObject targetObj;
        private Renderer targetRender;
        private Camera camera;

        public override void Reset() {
            camera = null;
            target = null;
            everyFrame = true;
        }

        public override void OnEnter() {
            targetObj = Fsm.GetOwnerDefaultTarget(target);
            targetRender = targetObj.GetComponent<Renderer>();

            // The camera is read only on entry, so if a different main camera is set later, it is
            // not used until the state is entered again.
            camera = Camera.main;
            DoViewCheck();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoViewCheck();
        }

        private void DoViewCheck() {
            if (targetObj == null || targetRender == null) { return; }

            // Both branches run the same visibility test and act on opposite results, so each
            // check sends at most one of the two events. With onlyOnce set, the first event sent
            // ends the action.
            if (inViewEvent != null && IsVisibleFrom(targetRender, camera)) {
                Fsm.Event(inViewEvent);
                if (onlyOnce)
                    Finish();
            }

            if (outViewEvent != null && !IsVisibleFrom(targetRender, camera)) {
                Fsm.Event(outViewEvent);
                if (onlyOnce)
                    Finish();
            }
        }

        /// <summary>
        /// The check is only between the bounding box and the frustum, so an object partly inside
        /// counts as visible, even when other geometry hides it.
        /// </summary>
        private bool IsVisibleFrom(Renderer renderer, Camera camera) {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
            return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
        }
    }
}

/*
 * Sends triggerEvent when the target's legacy Animation component is playing the named clip.
 * OnEnter caches the Animation and checks once, then either finishes or lets OnUpdate repeat the
 * check every frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory(ActionCategory.ActionCategory_XX)]
    public class AnimationChecker : FsmStateAction {
        [Title("被检测对象")]
        [RequiredField]
        public FsmOwnerDefault target;
        [Title("要检测的动画名")]
        public string aniClipName;
        [Title("检测到动画名播放时调用")]
        public FsmEvent triggerEvent;
        [Title("每帧都执行")]
        public bool everyFrame = true;
        [Title("事件只响应一次")]
        public bool onlyOnce = true;

        private GameObject targetObj;
        private Animation animation;

        /// <summary>
        /// Only target and everyFrame are restored here, so onlyOnce keeps whatever value it had.
        /// </summary>
        public override void Reset() {
            target = null;
            everyFrame = true;
        }

        public override void OnEnter() {
            targetObj = Fsm.GetOwnerDefaultTarget(target);
            animation = targetObj.GetComponent<Animation>();

            DoCheck();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoCheck();
        }

        private void DoCheck() {
            // If the target or its Animation is missing, each check does nothing, so with
            // everyFrame set the action never finishes by itself.
            if (targetObj == null || animation == null) { return; }

            if (triggerEvent != null && animation.IsPlaying(aniClipName)) {
                Fsm.Event(triggerEvent);
                // With onlyOnce set, the first match ends the action; otherwise the event is sent
                // again on every frame the clip plays.
                if (onlyOnce)
                    Finish();
            }
        }
    }
}

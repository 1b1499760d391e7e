// Stands in for PlayMaker's stock SendMessage action: calls a method by name on the target (the owner by default),
// as an FSM asset does to reach a script, e.g. PlayMakerMovieScene.PlayMakerMovieComplete at the end of a cut-scene.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class SendMessage : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmString functionName;

        public override void OnEnter()
        {
            Fsm.GetOwnerDefaultTarget(gameObject).SendMessage(functionName.Value);
            Finish();
        }
    }
}

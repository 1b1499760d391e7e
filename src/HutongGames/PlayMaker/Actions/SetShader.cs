/*
 * Replaces the shader on one material of the target's Renderer once on entry, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ActionCategory_XX)]
	[Tooltip("设定Shader")]
	public class SetShader : ComponentAction<Renderer>
	{
		[RequiredField]
		[CheckForComponent(typeof(Renderer))]
		public FsmOwnerDefault gameObject;

		public FsmInt materialIndex;

        [RequiredField]
        [Tooltip("操作的材质球")]
        public FsmMaterial material;

		[RequiredField]
		public FsmObject shader;

		public override void OnEnter()
		{
			DoSetShader();

			Finish();
		}
		
		private void DoSetShader()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (!UpdateCache(go))
			{
				return;
			}
			
			// Index 0 goes through renderer.material. Other indexes change a copy of the materials
			// array and assign it back, because Unity returns that array by value. An index at or
			// beyond the array length changes nothing.
			if (materialIndex.Value == 0)
			{
				renderer.material.shader = (Shader)shader.Value;
			}
			else if (renderer.materials.Length > materialIndex.Value)
			{
				var materials = renderer.materials;
				materials[materialIndex.Value].shader = (Shader)shader.Value;
				renderer.materials = materials;
			}
		}
	}
}

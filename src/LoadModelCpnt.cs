/*
 * Shows a copy of a given model under this object. RefreshModel destroys the previous copy,
 * instantiates the new one at locaPos with uniform scale mScale and moves it to the UI layer. It
 * also hides one named attachment node and every EffectControl object, then plays the idle clip.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class LoadModelCpnt : MonoBehaviour {
		private GameObject modelParenrt;
		private GameObject roleModel;
		public Vector3 locaPos;

    public float mScale = 100;
    public void RefreshModel(GameObject go)
    {
        modelParenrt = transform.gameObject;
        if(roleModel != null)
        {
            UnityEngine.Object.Destroy(roleModel);
            roleModel = null;
        }
        var target = Instantiate(go);
        target.transform.parent = modelParenrt.transform;
        target.transform.localScale = Vector3.one * mScale;
        target.transform.localPosition = locaPos;
        HowinMonoUtil.SetLayer(target, LayerMask.NameToLayer("UI"));
        roleModel = target;
        // Hides the node named dummy_right_weapon_at when it is found; the empty check lets an
        // empty name skip the search.
        string hidePart = "dummy_right_weapon_at";//隐藏某个背部物品节点
        if (!string.IsNullOrEmpty(hidePart))
        {
            var subTarget = ToolsExtend.FindChildByName(roleModel.transform, hidePart);
            if (subTarget != null)
                subTarget.gameObject.SetActive(false);
        }

        // Passing true also finds EffectControl components on inactive children.
        EffectControl[] comps = roleModel.transform.GetComponentsInChildren<EffectControl>(true);
        for (int i = 0; i < comps.Length; i++)
        {
            comps[i].gameObject.SetActive(false);
        }
        PlayAni();
    }

        public void PlayAni(){
		var anim = roleModel.GetComponent<Animation>();
			if(anim != null)
			{
				string playAnimName = "normal_idle";
				AnimationState animationState = anim[playAnimName];
				if (animationState != null)
				{
					anim.Play(playAnimName);
				}
			}
			
		}
	}

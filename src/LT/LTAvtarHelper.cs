/*
 * Swaps parts on a character at runtime. Init records a host object and a callback, every
 * descendant of the host by name, and the host's mesh renderers. ChangeAvatarInteral clones a
 * suite prefab and takes the named part out of it. ChangeModel then either rebinds a skinned part
 * to the host's skeleton, copying in bones the host lacks, or hangs a static mesh on a bind node
 * registered with AddBindNode. Tables are keyed by object name, so a new part destroys the old one
 * of the same name, and the callback hears of each attach or removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace LT
{
	public class LTAvtarHelper
	{
		/// <summary>
		/// Mesh objects by name, filled by Init and by each attached part.
		/// </summary>
		public Hashtable meshTable = new Hashtable ();
		
		private ILTAvtar mCall;
		/// <summary>
		/// Host descendants and attached parts by name; ChangeModel resolves bones through it.
		/// </summary>
		private Hashtable renderNodeObjects = new Hashtable ();
		/// <summary>
		/// Anchors for static meshes, by name.
		/// </summary>
		public Dictionary<string,Transform> bindNodeTable = new Dictionary<string,Transform> ();
		
		private GameObject mHostObj;
		
		/// <summary>
		/// A null node is ignored; a repeated key replaces the earlier anchor.
		/// </summary>
		public void AddBindNode (string key, GameObject node)
		{
			if (node != null) {
				bindNodeTable [key] = node.transform;
			}
		}
		
		/// <summary>
		/// Mirrors the new skeleton under oldBone by name. A matching child is merged recursively.
		/// A missing child is created as an empty object with the same local transform and then
		/// filled from its own children, so the whole subtree is copied without components.
		/// </summary>
		protected static void AddNewBone (Transform newBone, Transform oldBone)
		{
			for (int i = 0; i < newBone.childCount; i++) {
				Transform trans = newBone.GetChild (i);
				bool find = false;
				
				for (int j = 0; j < oldBone.childCount; j++) {
					Transform transComp = oldBone.GetChild (j);
					
					if (transComp.name == trans.name) {
						
						AddNewBone (trans, transComp);
						find = true;
						
						break;
					}
				}
				
				if (!find) {
					GameObject obj = new GameObject ();
					obj.transform.parent = oldBone;
					obj.name = trans.name;
					obj.transform.localEulerAngles = trans.localEulerAngles;
					obj.transform.localPosition = trans.localPosition;
					obj.transform.localRotation = trans.localRotation;
					obj.transform.localScale = trans.localScale;
					AddNewBone (trans, obj.transform);
				}
			}
		}
		
		/// <summary>
		/// path="" mean remove current render node.
		/// </summary>
		/// <returns>The avatar interal.</returns>
		/// <param name="avatarSuite">Avatar suite.</param>
		/// <param name="path">Path.</param>
		/// <param name="partName">Part name.</param>
		/// <param name="anchorName">Anchor name.</param>
		public GameObject ChangeAvatarInteral (GameObject avatarSuite, string path, string partName, string anchorName)
		{
			// Nothing happens before Init, or when the host had no descendants.
			if (mHostObj == null || renderNodeObjects.Count == 0) {
				return null;
			}
			
			// Removal unparents the part before destroying it so it leaves the host's hierarchy at
			// once, since Destroy completes only at the end of the frame.
			if (path.Length == 0) {
				if (renderNodeObjects.Contains (partName)) {
					GameObject oldObj = renderNodeObjects [partName] as GameObject;
					oldObj.transform.parent = null;
					GameObject.Destroy (oldObj);
					renderNodeObjects.Remove (partName);
					mCall.RefreshAvatar ();
				}
				
				return null;
			}
			
			if (avatarSuite == null) {
				HowinLog.Error ("can not find avatar suite " + path);
				return null;
			}
			
			GameObject RenderObj = null;
			// The clone takes the prefab's name, without the suffix Instantiate adds, so the name
			// check below can compare it with partName.
			GameObject newAvatarWidget = GameObject.Instantiate (avatarSuite);
			newAvatarWidget.name = avatarSuite.name;
			bool isDestroyNewAvatarWidget = true;
			
			if (newAvatarWidget != null) {
				int childCount = newAvatarWidget.transform.childCount;
				
				// A suite with no children is itself the part and is kept. Otherwise the first
				// child named partName is used, and ChangeModel reparents it away from the clone
				// before the clone is destroyed. A part ChangeModel could not attach keeps its old
				// parent: it is destroyed with the clone and null is returned.
				if (newAvatarWidget.name == partName && childCount == 0) {
					ChangeModel (newAvatarWidget.transform, anchorName);
					if (newAvatarWidget.transform.parent != null) {
						RenderObj = newAvatarWidget;
						isDestroyNewAvatarWidget = false;
					}
				} else {
					for (int i = 0; i < childCount; i++) {
						Transform childTrans = newAvatarWidget.transform.GetChild (i);
						if (childTrans.name == partName) {
							ChangeModel (childTrans, anchorName);
							// Only a part that ChangeModel moved out of the clone survives the
							// clone's destruction.
							if (childTrans.parent != newAvatarWidget.transform) {
								RenderObj = childTrans.gameObject;
							}
							i = childCount;
						}
					} // for
				}
			} else {
				HowinLog.Log ("newAvatarWidget == null");
			}
			
			// In the child case the clone is destroyed; an attached part escapes it because it was
			// reparented.
			if (isDestroyNewAvatarWidget) {
				GameObject.Destroy (newAvatarWidget);
			}
			
			return RenderObj;
		}
		
		/// <summary>
		/// Changes the model.
		/// </summary>
		/// <param name="childTrans">Child trans.</param>
		private void ChangeModel (Transform childTrans, string anchorName)
		{
			if (childTrans != null) {
				SkinnedMeshRenderer skinnedMeshRenderer = childTrans.gameObject.GetComponent<SkinnedMeshRenderer> ();
				MeshRenderer meshRenderer = childTrans.gameObject.GetComponent<MeshRenderer> ();
				
				bool attached = false;
				if (skinnedMeshRenderer != null) {
					skinnedMeshRenderer.receiveShadows = false;
					Transform rootBone = skinnedMeshRenderer.rootBone;
					//调整skinnedMeshRenderer.bones的骨骼到旧人物的骼结点上。
					Transform oldRootBone = LTAvtarUtils.SearchChild (mHostObj.transform, rootBone.name);
					
					// The host bone is the first match of a depth-first search for the root bone's
					// name.
					if (oldRootBone != null) {
						AddNewBone (rootBone, oldRootBone);
						// The bones AddNewBone made join the table, so the lookup below keeps them.
						gatherRenderNodesInfo (oldRootBone.gameObject);
					} else {
						// Without its root on the host the part cannot be skinned there; it is left unattached.
						Debug.LogError ("Cant Find Root Bone From Old Skeleton!");
						return;
					}
					
					// Bones are matched to host objects by name; a bone whose name is not in the
					// table is left out of the list.
					List<Transform> bones = new List<Transform> ();
					for (int i = 0; i < skinnedMeshRenderer.bones.Length; i++) {
						Transform bone = skinnedMeshRenderer.bones [i];
						if (renderNodeObjects.Contains (bone.name)) {
							bones.Add ((renderNodeObjects [bone.name] as GameObject).transform);
						}
					}
					
					skinnedMeshRenderer.bones = bones.ToArray ();
					skinnedMeshRenderer.rootBone = (renderNodeObjects [skinnedMeshRenderer.rootBone.name] as GameObject).transform;
					childTrans.parent = mHostObj.transform;
					attached = true;
					mCall.NotifySkinnedMeshChanged (skinnedMeshRenderer);
				} else if (meshRenderer != null) {
					meshRenderer.receiveShadows = false;
					//要先找到将其设置为子节点的绑定点
					if (bindNodeTable.ContainsKey (anchorName)) {
						Transform anchorTrans = bindNodeTable [anchorName];
						childTrans.parent = anchorTrans;
						childTrans.localPosition = new Vector3 (0, 0, 0);
						childTrans.localRotation = Quaternion.identity;
						childTrans.localScale = Vector3.one;
						attached = true;
						mCall.NotifyStaticMeshChanged (meshRenderer);
					}
				}
				
				if (attached) {
					// An earlier part of the same name is unparented and destroyed before the new
					// one takes its table slot.
					if (renderNodeObjects.Contains (childTrans.name)) {
						GameObject oldObj = renderNodeObjects [childTrans.name] as GameObject;
						oldObj.transform.parent = null;
						GameObject.Destroy (oldObj);
					}
					
					renderNodeObjects [childTrans.name] = childTrans.gameObject;
					meshTable [childTrans.name] = childTrans.gameObject;
					mCall.RefreshAvatar ();

				}
				
			}
		}
		
		/// <summary>
		/// Records each active skinned and plain mesh renderer under obj, obj included, by object
		/// name, and returns how many were found.
		/// </summary>
		private int gatherMeshes (GameObject obj)
		{
			if (obj == null) {
				return 0;
			}
			
			SkinnedMeshRenderer[] skinnedMeshes = obj.GetComponentsInChildren<SkinnedMeshRenderer> ();
			int result = skinnedMeshes.Length;
			foreach (SkinnedMeshRenderer renderer in skinnedMeshes) {
				meshTable [renderer.name] = renderer.gameObject;
			}
			
			MeshRenderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer> ();
			result += meshRenderers.Length;
			
			foreach (MeshRenderer renderer in meshRenderers) {
				meshTable [renderer.name] = renderer.gameObject;
			}
			
			return result;
		}
		/// <summary>
		/// 收集节点信息
		/// </summary>
		/// <returns>The render nodes info.</returns>
		/// <param name="obj">Object.</param>
		private int gatherRenderNodesInfo (GameObject obj)
		{
			if (obj == null) {
				return 0;
			}
			
			// Collects the descendants of obj but not obj itself; a name seen twice keeps the last
			// object visited.
			List<Transform> allTransform = new List<Transform> ();
			LTAvtarUtils.FindAllTransform (obj.transform, allTransform);
			
			foreach (Transform trans in allTransform) {
				renderNodeObjects [trans.name] = trans.gameObject;
			}
			
			return allTransform.Count;
		}
		
		public GameObject GetRenderNode (string key)
		{
			// Hashtable yields null for a missing key, so an unknown key returns null.
			return renderNodeObjects [key] as GameObject;
		}
		
		/// <summary>
		/// Init the specified obj.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="call">Call.</param>
		public void Init (GameObject obj, ILTAvtar call)
		{
			mHostObj = obj;
			mCall = call;
			// Nodes must be gathered here first, because ChangeAvatarInteral does nothing while
			// the table is empty.
			gatherRenderNodesInfo (obj);
			gatherMeshes (obj);
		}
		
		public GameObject RemoveRenderNode (string key)
		{
			// Removes the node from both tables without destroying it and hands the object back to
			// the caller.
			if (renderNodeObjects.ContainsKey (key)) {
				GameObject go = renderNodeObjects [key] as GameObject;
				renderNodeObjects.Remove (key);
				
				if (meshTable.ContainsKey (key)) {
					meshTable.Remove (key);
				}
				
				return go;
			}
			
			return null;
		}
	}
}

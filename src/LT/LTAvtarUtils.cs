/*
 * Depth-first walks over a transform's descendants, used to index a character by name and to find
 * a bone.
 */
using UnityEngine;
using System.Collections.Generic;
namespace LT
{
	public static class LTAvtarUtils
	{
		//查找所有的子对象
		public static void FindAllTransform (Transform t, List<Transform> lst)
		{
			int count = t.childCount;
			for (int i = 0; i < count; i++) {
				Transform child = t.GetChild (i);
				// Adds in pre-order and never adds t itself.
				lst.Add (child);
				FindAllTransform (child, lst);
			}
		}
		
		//DFS，查找特定骨骼节点对象！
		public static Transform SearchChild (Transform father, string name)
		{
			int childCount = father.childCount;
			for (int i = 0; i < childCount; i++) {
				Transform child = father.GetChild (i);
				// Each child is checked before its own subtree.
				if (child.name == name) {
					return child;
				}
				Transform trans = SearchChild (child, name);
				if (trans != null) {
					return trans;
				}
			}
			return null;
		}
	}
}

/*
 * Describes one pushed item: its display type, an id or index, and the cancel and confirm
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

		public class ItemPushData{
			public DisplayItemType mType;
			public int mUserData;
			public CallBack_Void cancleCallback;
			public CallBack_Void confirmCallback;
			}

/*
 * Maps a name to a folder through a static dictionary built once, from the datas of whichever
 * instance calls GetFolder first; unknown names give string.Empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CustomSpritesGetter : MonoBehaviour {

	public static Dictionary<string,string> DataDic;
	
	[SerializeField]
	public SpritesDatas[] datas;

	public string GetFolder(string name) {
		if(DataDic == null) {
			DataDic = new Dictionary<string, string>();
			for(int i = 0 ; i < datas.Length ;i ++) {
				// Duplicate names make Add throw; the exception is swallowed, so the first entry
				// is kept.
				try{
				DataDic.Add(datas[i].name,datas[i].folder);
				}catch(Exception){

				}
			}
		}
		if(DataDic.ContainsKey(name)){
			return DataDic[name];
		}
		return string.Empty;
	}
}

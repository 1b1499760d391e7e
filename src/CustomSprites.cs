/*
 * Looks up sprites in sps by name, filling a name cache lazily during the scan so repeat lookups
 * skip the array.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomSprites:MonoBehaviour
{
    [SerializeField]
    public Sprite[] sps;

    [HideInInspector]
    [SerializeField]
    public Texture BindTexture;

    private Dictionary<string, Sprite> spriteLists = new Dictionary<string, Sprite>();

    public Sprite getSprite(string name) {
        if (spriteLists.ContainsKey(name))
        {
            return spriteLists[name];
        }

        foreach (Sprite sp in sps) {
			// Null entries are skipped and, for repeated names, the first sprite wins; the scan
			// stops at the first match and returns null if there is none.
			if (sp != null && !spriteLists.ContainsKey(sp.name)) {
                spriteLists.Add(sp.name, sp);
				if (sp.name == name) {
					return sp;
				}
			}
        }
        return null;
    }
}

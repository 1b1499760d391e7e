/*
 * On Awake, adds this object's position, rotation, name and camera distance to the UI character's
 * dialogue character list.
 */
using UnityEngine;

public class sdDialogueCharacter : MonoBehaviour {
	public float cameraDis = 4.0f;
	// Use this for initialization
	void Awake () {
		stDialogueCharacter character = new stDialogueCharacter();
		character.pos = gameObject.transform.position;
		character.rotate = gameObject.transform.rotation;
		character.character = gameObject;
		character.name = gameObject.name;
		character.cameraDis = cameraDis;
		Singleton<sdUICharacter>.Instance.DialogueCharacterList.Add(character);
	}
}

using UnityEngine;

// A camera anchor for dialogues, kept by sdUICharacter.DialogueCharacterList.
public class stDialogueCharacter
{
    public Vector3 pos;
    public Quaternion rotate;
    public GameObject character;
    public string name;
    public float cameraDis;
}

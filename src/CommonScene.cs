using UnityEngine;

/// <summary>
/// All three Unity callbacks are empty, so this component does nothing.
/// </summary>
public class CommonScene : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}

    // Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update () {
	
	}
}

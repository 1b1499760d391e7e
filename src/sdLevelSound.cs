/*
 * A receiver that stops or plays the attached AudioSource on a trigger hit, based on the fourth
 * parameter: 0 stops, 1 plays, and other values do nothing.
 */
using UnityEngine;

public class sdLevelSound : sdTriggerReceiver {

	private AudioSource aSource;
	// Use this for initialization
	void Awake () {
		aSource = this.gameObject.GetComponent<AudioSource>();
	}
	
	#region implemented abstract members of sdTriggerReceiver
	public override void OnTriggerHitted (GameObject obj, int[] param)
	{
		base.OnTriggerHitted (obj, param);
		if(param[3] == 0){
			aSource.Stop();
		}else if(param[3] == 1){
			aSource.Play();
		}
	}
	#endregion
}

/*
 * Unity component that only holds a public delay time, defaulting to one.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

	public float delayTime = 1;

}

/*
 * Returns the distance between two points measured on the XZ plane only, using a shared static
 * vector as scratch.
 */
using UnityEngine;

public class GameLogicUtil  {

	static Vector3 vec = Vector3.zero;

	public static float GetDisIgnoreY(Vector3 vec1, Vector3 vec2)
	{
		vec = vec1 - vec2;
		vec.y = 0;
		return vec.magnitude;
	}

}

/*
 * Lazily creates one shared T per type argument; RleaseSingleton clears it so the next call
 * creates another.
 */
using UnityEngine;

public class LTSingleton<T>
{
	private static T instance;
	
	public static T GetSingleton()
	{
		if(instance == null)
		{
			instance = System.Activator.CreateInstance<T>();
		}
		
		return instance;
	}
	
	public static void RleaseSingleton()
	{
		instance = default(T);
	}
}

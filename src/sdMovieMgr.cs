/*
 * Declares an empty movie panel base that holds a movie type, and a lazily created manager whose
 * Update and Start do nothing.
 */
using UnityEngine;

public class sdMovieBase<T> : RPGPanelBase<T>
{
	protected eMovieType m_type;
	
	protected virtual void Update()
	{
	}
	
	protected virtual void End()
	{
	}
}

public class sdMovieMgr
{
	static sdMovieMgr instance = null;
	
	public static sdMovieMgr Instance()
	{
		if(instance == null)
		{
			instance = new sdMovieMgr();
		}
		
		return instance;
	}
	
	public void Update(){
	}

	public void Start(eMovieType type)
	{	

	}
}

/*
 * Plays a full-screen movie file named "Movie__" plus the given name from persistent data, on
 * black, and lets input cancel it.
 */
using UnityEngine;

public class sdMovieVideo : sdMovieBase<sdMovieVideo>
{
	
	// Use this for initialization
	void Start ()
	{

	}
	
	void OnGUI()
	{

	}
	
	protected override void Update()
	{
		
	}
	
	public bool PlayMovie(string strFileName)
	{
		return Handheld.PlayFullScreenMovie(Application.persistentDataPath+"/Movie__"+strFileName,Color.black,FullScreenMovieControlMode.CancelOnInput);
	}
}

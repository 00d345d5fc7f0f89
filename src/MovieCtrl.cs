using UnityEngine;

public class MovieCtrl : MonoBehaviour
{
	private bool canSkip;
	// Use this for initialization
	void Start ()
	{
	
		// Plays the movie, then loads the map movie scene in the background.
		Handheld.PlayFullScreenMovie("movie.mp4",Color.black,FullScreenMovieControlMode.Hidden);
		Application.LoadLevelAsync("mapmovie");
	}
	
	/// <summary>
	/// Nothing shown calls this; canSkip, which enables tap-to-skip in Update, is set only here.
	/// </summary>
	void PlayMovie()
	{
		Handheld.PlayFullScreenMovie("movie.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
		canSkip=true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(canSkip)
		{
			if(Input.GetMouseButtonDown(0))
			{
				SceneChange.ChangeScene("mapmovie");
			}
		}
	}
}

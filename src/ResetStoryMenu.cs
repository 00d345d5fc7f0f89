/*
 * Asks whether to reset story progress. Show pops the panel up at the world origin; yes deletes
 * the saved star grades and story data, resets car and money and reloads, and both answers shrink
 * the panel away.
 */
using UnityEngine;
using Holoville.HOTween;

public class ResetStoryMenu : MonoBehaviour {

	public tk2dButton yseButton;
	public tk2dButton noButton;

	// Use this for initialization
	void Start () {
		yseButton.ButtonPressedEvent+=OnYes;
		noButton.ButtonPressedEvent+=OnNo;
	}

	public void Show()
	{

		transform.position = new Vector3 (0,0,transform.position.z);

		transform.localScale = new Vector3 (0,0,0);
		
		HOTween.To (transform, 0.5f, new TweenParms ()
		            .Prop ("localScale", new Vector3 (1,1,1) )
		            .Ease (EaseType.EaseOutExpo));
	}
	
	void OnYes(tk2dButton evt){
		ES2.Delete("starGrade.txt");
		ES2.Delete("story.txt");

		Main.GetSingle ().carid = 0;
		Main.GetSingle ().carname = "GrayCar";
		Main.GetSingle ().money = 0;
		// Load runs only after both files are gone and the fields are reset.
		Main.GetSingle ().Load ();

		HOTween.To (transform, 0.5f, new TweenParms ()
		            .Prop ("localScale", new Vector3 (0,0,0) )
		            .Ease (EaseType.EaseOutExpo));
	}

	void OnNo(tk2dButton evt){
		HOTween.To (transform, 0.5f, new TweenParms ()
		            .Prop ("localScale", new Vector3 (0,0,0) )
		            .Ease (EaseType.EaseOutExpo));

		Main.GetSingle ().resetStory = false;
		// No also writes resetStory false to disk, so the choice outlasts the session.
		ES2.Save (false, "starGrade.txt?tag=resetStory");
	}
}

/*
 * Runs the title menu. It hooks the menu buttons to their handlers and hides the lock sprite once
 * the championship unlock key exists in ES2 storage. It switches between the play button and the
 * story/championship pair by rotating them with HOTween. isMove is set when a switch starts and
 * cleared only by MoveOver, which the last tween of each switch calls on completion, so presses
 * during a switch are ignored. While the mode pair is showing, Update counts menuleftTime down
 * from menuShowTime and switches back on its own when it runs out.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameStartUI : MonoBehaviour
{
	public Transform menu;
	public tk2dSprite suo;
	public OptionMenu optionmenu;
	public ResetStoryMenu resetmenu;
	public tk2dButton optionButton;
	public tk2dButton optionBackButton;
	public tk2dButton playButton;
	public tk2dButton storyButton;
	public tk2dButton championshipButton;
	public tk2dButton backmainButton;
	public tk2dButton shopButton;
	
	
	public float menuShowTime=3f;
	public bool showGameModeMenu;
	public float menuleftTime;
	public float m_time=0.6f;
	/// <summary>
	/// Blocks OnPlay, OnBackMain and OnOption while a switch animation is running; only MoveOver
	/// clears it.
	/// </summary>
	bool isMove;
	
	
	
	// Use this for initialization
	void Start ()
	{
		// Registers this menu on the Main singleton.
		Main.GetSingle().gameStartUI=this;
		playButton.ButtonPressedEvent+=OnPlay;
		storyButton.ButtonPressedEvent+=OnStory;
		backmainButton.ButtonPressedEvent+=OnBackMain;
		optionButton.ButtonPressedEvent+=OnOption;
		championshipButton.ButtonPressedEvent+=OnChampion;
		shopButton.ButtonPressedEvent+=OnShop;
		if(ES2.Exists("cp.txt?tag=unlock"))
		{
			
			// A zero scale hides the lock sprite once championship is unlocked.
			suo.transform.localScale = new Vector3 (0f, 0f);
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(showGameModeMenu)
		{
			menuleftTime-=Time.deltaTime;
			if(menuleftTime<0)
			{
					// If a switch is still running, OnBackMain returns without clearing
					// showGameModeMenu, so this call repeats every frame until the earlier switch
					// ends.
					OnBackMain(backmainButton);
			}
		}
		
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
			QuitGame ();
		}
	
	}
	
	void OnShop(tk2dButton evt)
	{
		Shop.Show();
	}
	void OnChampion(tk2dButton evt)
	{
		
		if(ES2.Exists("cp.txt?tag=unlock"))
		{
			Main.GetSingle().mode=Main.CHAMPIONSHIP;
			 Application.LoadLevelAsync("map");
		}
	}
	void OnStory(tk2dButton evt)
	{
		// When every story level is done and resetStory is set, the reset dialog opens instead of
		// the map loading.
		if(Main.GetSingle().nowLevel>=Main.TotalLevelCount && Main.GetSingle().resetStory)
		{
			resetmenu.Show();
			return;
		}
		Main.GetSingle().mode=Main.STORY;
		Main.GetSingle().Load();
		Application.LoadLevelAsync("map");
	}
	void OnOption(tk2dButton evt)
	{
		if(isMove)
		return;
		
		if(evt.gameObject.name=="optionButton")
		{
			optionmenu.Toggle();
		}
		
		
	}
	
	void OnPlay(tk2dButton evt)
	{
		if(isMove)
		return;
		
		
		isMove=true;
		showGameModeMenu=true;
		menuleftTime=menuShowTime;
		// The steps are staggered: play turns away at once, story turns in after m_time, and
		// championship after twice that. With m_time 0.6 the switch ends at 1.8 s, which is when
		// MoveOver runs.
		HOTween.To(playButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(90,0,0)));
		playButton.enabled=false;
		HOTween.To(storyButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(0,0,0)).Delay(m_time));
		HOTween.To(championshipButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(0,0,0)).OnComplete(MoveOver).Delay(m_time*2));
		storyButton.enabled=true;
		championshipButton.enabled=true;
	}
	void OnBackMain(tk2dButton evt)
	{
		if(isMove)
		return;
		
		isMove=true;
		showGameModeMenu=false;
	
		// This is the reverse order, so play is the last to finish and carries the MoveOver
		// callback.
		HOTween.To(playButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(0,0,0)).OnComplete(MoveOver).Delay(m_time*2));
		HOTween.To(storyButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(90,0,0)));
		HOTween.To(championshipButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(90,0,0)).Delay(m_time));
		playButton.enabled=true;
		storyButton.enabled=false;
		championshipButton.enabled=false;
	}
	void MoveOver()
	{
		isMove=false;
	}
	void QuitGame()
	{
		Application.Quit ();
	}
}

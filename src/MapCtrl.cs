/*
 * Runs the level-select map. Awake registers this controller in Main. Start resets the time scale,
 * plays music and wires the menu and level buttons. Each level shows as a championship entry, as
 * unlocked with its stars, or as locked. Pressing a level stores its index in Main for the current
 * mode and moves to car selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapCtrl:MonoBehaviour
{
	public string[] levelName;
	public List<LineData> levels = new List<LineData> ();
	public tk2dButton menuButton;
	
	public float m_Time = 0.5f;
	public GameObject sceneParent;
	public Vector3 sceneParentPosition;
	public float pageInterval;
	public int currentIndex;
	public int maxIndex;
	
	public int spriteIdLight = 5;
	public int spriteIdDark = 12;
	
	public Camera UICamera;
	void Awake ()
	{
		Main.GetSingle().mapCtrl = this;
	}
	void Start ()
	{
		Time.timeScale = 1;
		Main.GetSingle().PlayMyMusic("music",1);
		menuButton.ButtonPressedEvent += OnMenu;
		LoadLevel(levels.Count);
		// Integer division: level 5 gives index 2.
		currentIndex = Main.GetSingle().nowLevel/2;
	}
	void LoadLevel(int level)
	{
		for (int i=0; i<levels.Count; i++) 
		{
			levels[i].button.ButtonPressedEvent+=OnLevel;
			// In championship mode every level is opened; otherwise levelUnlock and levelStarGrade
			// must have an entry for each button.
			if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
				levels[i].UnlockChampionShip();
			else if(Main.GetSingle().levelUnlock[i])
				{
					levels[i].UnlockScene(Main.GetSingle().levelStarGrade[i]);
				}
			else
			{
				levels[i].LockScene();
			}
		}	
	}
	
	void Update ()
	{
		// Escape acts only while no scene is loading.
		if (Input.GetKeyUp (KeyCode.Escape) && SceneChange.inLoading == false) {
			OnMenu(menuButton);		
		}
	}
		
	void OnMenu (tk2dButton evt)
	{
		Application.LoadLevel("gamestart");
	}
	void OnLevel (tk2dButton evt)
	{
		// The level number is read from the button name after its first five characters, 1-based;
		// a name ending in "3" after that prefix gives index 2.
		int nowlevel=int.Parse(evt.gameObject.name.Substring(5))-1;
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
		{
			Main.GetSingle().championlevel=nowlevel;
		}
		if(Main.GetSingle().mode==Main.STORY)
		{
			Main.GetSingle().nowLevel=nowlevel;
		}
		// Disabling every button prevents a second pick while the next scene loads.
		for (int i=0; i<levels.Count; i++) 			
		{
			levels[i].button.enabled = false ;
		}
		SceneChange.ChangeScene("carselect");


		
	}

}

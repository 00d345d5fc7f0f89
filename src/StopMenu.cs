/*
 * Pause menu that places itself at local (80, 40), keeping its z, and handles its four buttons
 * with one handler that compares the sender. Garage and main menu reset Time.timeScale to 1 before
 * leaving. Garage and retry go through the SceneChange overlay; main menu loads "gamestart"
 * directly.
 */
using UnityEngine;

public class StopMenu : MonoBehaviour 
{
	public tk2dButton backButton;
	public tk2dButton garageButton;
	public tk2dButton retryButton;
	public tk2dButton mainMenuButton;

	// Use this for initialization
	void Start () 
	{
		this.gameObject.transform.localPosition = new Vector3(80,40,this.gameObject.transform.localPosition.z);
		backButton.ButtonPressedEvent+=OnButton;
		garageButton.ButtonPressedEvent += OnButton;
		retryButton.ButtonPressedEvent += OnButton;
		mainMenuButton.ButtonPressedEvent += OnButton;
	}

	void OnButton(tk2dButton evt)
	{
		if(evt == backButton)
		{
			Main.GetSingle().gameRunctrl.gameRunUi.HideStopMenu();
		}
		if(evt == garageButton)
		{
			Time.timeScale = 1;
			SceneChange.ChangeScene("carselect");
		}
		if(evt == retryButton)
		{
			Main.GetSingle().gameRunctrl.gameRunUi.HideStopMenu();
			// Reloads the level that is currently open through the loading overlay.
			SceneChange.ChangeScene(Application.loadedLevelName);
		}
		if(evt == mainMenuButton)
		{
			Time.timeScale = 1;
			Application.LoadLevel("gamestart");
		}
	}
}

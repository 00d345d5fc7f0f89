/*
 * Shows the mission-complete screen: plays music and, after a 1-second delay, a seal sound; OK
 * goes to the end scene.
 */
using UnityEngine;

public class MissionCompleteCtrl : MonoBehaviour
{
	public tk2dButton okbutton;

	// Use this for initialization
	void Start ()
	{			
		Main.GetSingle ().PlayMyMusic ("music", 1);
		Main.GetSingle ().PlaySoundEffect ("showseal", 1, 1, 1);
		okbutton.ButtonPressedEvent += OnOK;
	}

	void OnOK (tk2dButton evt)
	{
		SceneChange.ChangeScene ("end");
	}
}

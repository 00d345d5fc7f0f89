/*
 * Runs the sound and music toggle buttons, whose flags live in the shared Main state and are saved
 * after every change, and animates both buttons in and out as a small pop-up. Start records where
 * the buttons sit in the layout before collapsing them, so Show can tween them back to those spots
 * while Hide shrinks them to scale and position zero.
 */
using UnityEngine;
using Holoville.HOTween;


public class OptionMenu : MonoBehaviour {

	public tk2dButton soundButton;
	public tk2dButton musicButton;
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject musicOn;
	public GameObject musicOff;
	public float durationTime=0.5f;

	public bool showMenu;
	public Vector3 showSoundPosition;
	public Vector3 showMusicPosition;

	// Use this for initialization
	void Start () {
	
		soundButton.ButtonPressedEvent+=OnSound;
		musicButton.ButtonPressedEvent+=OnMusic;
		// These reads must come before the collapse below, or the stored show positions would be
		// the origin.
		showSoundPosition=soundButton.gameObject.transform.localPosition;
		showMusicPosition=musicButton.gameObject.transform.localPosition;

		musicOff.SetActive (!Main.GetSingle ().isMusicOn);
		musicOn.SetActive(Main.GetSingle ().isMusicOn);

		soundOff.SetActive (!Main.GetSingle ().isSoundOn);
		soundOn.SetActive(Main.GetSingle ().isSoundOn);
	
		if(!showMenu){
			soundButton.gameObject.transform.localScale=Vector3.zero;
			soundButton.gameObject.transform.localPosition=Vector3.zero;

			musicButton.gameObject.transform.localScale=Vector3.zero;
			musicButton.gameObject.transform.localPosition=Vector3.zero;

		}
		
	}

	void OnSound(tk2dButton evt){

		if (Main.GetSingle ().isSoundOn) {
						Main.GetSingle ().isSoundOn = false;
				} else {
						Main.GetSingle ().isSoundOn = true;
				}
		soundOff.SetActive (!Main.GetSingle ().isSoundOn);
		soundOn.SetActive(Main.GetSingle ().isSoundOn);
		Main.GetSingle ().Save ();
	}

	void OnMusic(tk2dButton evt){

		if (Main.GetSingle ().isMusicOn) {
			Main.GetSingle ().isMusicOn = false;
			// Unlike the sound flag, turning music off stops the playing track and turning it on
			// starts the "music" track at once.
			AudioController.StopMusic();
		} else {
			Main.GetSingle ().isMusicOn = true;
			Main.GetSingle().PlayMyMusic("music",1f);
		}
		musicOff.SetActive (!Main.GetSingle ().isMusicOn);
		musicOn.SetActive(Main.GetSingle ().isMusicOn);

		Main.GetSingle ().Save ();
	}

	public void Toggle(){
		// Toggle follows the showMenu flag, which Show and Hide set before their animations start,
		// so a second press during a tween reverses it.
		if(showMenu)Hide();
		else Show();

	}

	public void Hide(){

		showMenu = false;


		// Any tween still running on the buttons is killed first, so toggling mid-animation does
		// not leave two tweens fighting over the same transform.
		HOTween.Kill(soundButton.gameObject.transform);
		HOTween.Kill(musicButton.gameObject.transform);

		HOTween.To (soundButton.gameObject.transform, durationTime, new TweenParms ()
						.Prop ("localScale", Vector3.zero).Prop ("localPosition", Vector3.zero).Ease (EaseType.Linear));


		HOTween.To (musicButton.gameObject.transform, durationTime, new TweenParms ()
			.Prop ("localScale", Vector3.zero).Prop ("localPosition",  Vector3.zero).Ease (EaseType.Linear));


	}

	public void Show(){

		showMenu = true;


		HOTween.Kill(soundButton.gameObject.transform);
		HOTween.Kill(musicButton.gameObject.transform);


		HOTween.To (soundButton.gameObject.transform, durationTime, new TweenParms ()
			.Prop ("localScale", Vector3.one).Prop ("localPosition", showSoundPosition ).Ease (EaseType.Linear));


		HOTween.To (musicButton.gameObject.transform, durationTime, new TweenParms ()
			.Prop ("localScale", Vector3.one).Prop ("localPosition",  showMusicPosition).Ease (EaseType.Linear));





	}
}

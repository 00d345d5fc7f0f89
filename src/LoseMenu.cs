/*
 * Lose dialog. Start parks it off-screen and takes the authored text as the typing target. Show
 * runs once, guarded by hasBeginShow: it pauses the game with timeScale 0 and drops the panel from
 * y 40 to 0. It then types the message by tweening infoTextStr toward that target, and Update
 * copies infoTextStr into info. All its tweens run independent of time scale, so they work while
 * paused. Retry and back restore timeScale, stop the typing sound and change scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class LoseMenu : MonoBehaviour
{
	public tk2dButton retryButton;
	public tk2dButton backButton;
	
	public EasyFontTextMesh info;
	
	public bool hasBeginShow;
	
	public float typeSpeedSoundScale=0.3f;
	
	string targetString=string.Empty;
	public string infoTextStr;
	public AudioSource keyboardSound;
	
	// Use this for initialization
	void Start ()
	{
		
		// This runs before the first Update, which replaces info.Text with infoTextStr, so it
		// takes the authored text first.
		targetString = info.Text;
		this.gameObject.transform.localPosition = new Vector3 (80, 40, this.gameObject.transform.localPosition.z);
		retryButton.ButtonPressedEvent += OnPrees;
		backButton.ButtonPressedEvent+=Onback;
	}
	void OnPrees(tk2dButton evt)
	{
		StopKeyboardType();
		// Show set timeScale to 0, so it is restored before leaving the scene.
		Time.timeScale = 1;
		SceneChange.ChangeScene (Application.loadedLevelName);
		
	}
	void Onback(tk2dButton evt)
	{
		StopKeyboardType();
		Time.timeScale=1;
		SceneChange.ChangeScene("carselect");
	}
	
	
	public void Show()
	{
		if(hasBeginShow) return;
		hasBeginShow=true;
		
		Main.GetSingle().gameRunctrl.gameRunUi.ShowBlackBackdrop();
		Time.timeScale = 0;
		this.transform.localPosition = new Vector3 (0, 40, this.transform.localPosition.z);
        Holoville.HOTween.HOTween.To (this.transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,this.transform.localPosition.z)).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(ShowKeyboardType));
	}
	void ShowKeyboardType()
	{
		// The duration scales with the length of the text: 40 characters at 0.3 take 12 s.
		float typingDuration=targetString.Length*typeSpeedSoundScale;
		HOTween.To(this,typingDuration,new TweenParms().Prop("infoTextStr",targetString).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnPlay(PlayKeyboardType).OnComplete(StopKeyboardType));
		
	}
	
	
	void Update()
	{
		this.info.Text=infoTextStr;
		
	}
	
	void PlayKeyboardType()
	{
		if(Main.GetSingle().isSoundOn)
		keyboardSound.Play();
		
	}
	
	void StopKeyboardType()
	{
		keyboardSound.Stop();
	}
}

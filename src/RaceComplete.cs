/*
 * Shows the race result panel. StartShow pauses the game, slides the panel down and then calls
 * Show, which compares the championship time with the best time stored for the current level,
 * saves it when it is lower, types the comparison text out with a keyboard sound, and stamps a
 * new-record badge. The retry and back buttons restore normal time before changing scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class RaceComplete : MonoBehaviour {

	public tk2dButton retryButton;
	public tk2dButton backButton;
	public Transform newrecord;
	public EasyFontTextMesh info;

	public AudioSource hitWood;
	public AudioSource keyboardSound;
	public string infoTextStr;
	public bool hasBeginShow = false;

	public float typeSpeedSoundScale=0.3f;
	private string targetString = string.Empty;

	private void PlayHitWood(){
		if(Main.GetSingle ().isSoundOn)hitWood.Play();
	}

	private void PlayKeyboardType(){
		if(Main.GetSingle ().isSoundOn)keyboardSound.Play();
	}

	private void StopKeyboardType(){
		keyboardSound.Stop();
	}

	void Start () {

		gameObject.transform.localPosition = new Vector3 (80, 40, gameObject.transform.localPosition.z);

		retryButton.ButtonPressedEvent += OnPrees;
		backButton.ButtonPressedEvent += Onback;

		newrecord.localScale = new Vector3(0,0,0);

	}

	public void StartShow()
	{
		// hasBeginShow lets the sequence run once; later calls return at once.
		if(hasBeginShow)return;
		hasBeginShow = true;
		newrecord.localScale = Vector3.zero;

		infoTextStr=string.Empty;

		// With time stopped, every tween here uses TimeScaleIndependentUpdate, or it would never
		// advance.
		Time.timeScale=0;

		transform.localPosition = new Vector3 (0,40,transform.localPosition.z);

		Main.GetSingle().gameRunctrl.gameRunUi.ShowBlackBackdrop();

		HOTween.To (transform, 0.5f, new TweenParms ()
			.Prop ("localPosition", new Vector3 (0,0,transform.localPosition.z) )
			.Ease (EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate)
			.OnComplete(Show));
	}

	void OnPrees(tk2dButton evt)
	{	
		// Time scale goes back to 1 before the scene change, since StartShow left it at 0.
		Time.timeScale = 1;
		SceneChange.ChangeScene(Application.loadedLevelName);
		
	}	

	void Onback(tk2dButton evt)
	{
		Time.timeScale = 1;
		SceneChange.ChangeScene("carselect");
	}	

	public void Show()
	{

		bool hasNewRecord = false;


		if(ES2.Exists("cp.txt?tag=cptime"+Main.GetSingle().championlevel))
		{
			targetString = "Old Record:"+ Main.ReturnTime(ES2.Load<float>("cp.txt?tag=cptime"+Main.GetSingle().championlevel))+"\nNew Time:"+ Main.ReturnTime(Main.GetSingle().gameRunctrl.gameRunUi.championtime);
			// Lower is better: a stored 52.3 against a new 49.8 counts as a record, and an equal
			// time does not.
			if(ES2.Load<float>("cp.txt?tag=cptime"+Main.GetSingle().championlevel)>Main.GetSingle().gameRunctrl.gameRunUi.championtime)
			{
					hasNewRecord = true;
					
					ES2.Save(Main.GetSingle().gameRunctrl.gameRunUi.championtime,"cp.txt?tag=cptime"+Main.GetSingle().championlevel);
	
			}
		}else
		{
				hasNewRecord = true;
	
				targetString = "Old Record:not set\nNew Time:"+Main.ReturnTime(Main.GetSingle().gameRunctrl.gameRunUi.championtime);
				ES2.Save(Main.GetSingle().gameRunctrl.gameRunUi.championtime,"cp.txt?tag=cptime"+Main.GetSingle().championlevel);
		}





		// Typing time scales with text length; 40 characters at the default 0.3 take 12 seconds.
		float typetime = targetString.Length*typeSpeedSoundScale;

		HOTween.To (this, typetime, new TweenParms ()
			.Prop ("infoTextStr", targetString)
			.Ease (EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnPlay(PlayKeyboardType).OnComplete(StopKeyboardType));

		if (hasNewRecord)
			{
				// The badge snaps to twice its size just before typing ends, then shrinks to
				// normal over 0.2 seconds and plays the wood hit.
				HOTween.To (newrecord, 0, new TweenParms ()
				            .Prop ("localScale",  Vector3.one*2 )
				            .UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(typetime-0.01f));

				HOTween.To (newrecord, 0.2f, new TweenParms ()
				            .Prop ("localScale", Vector3.one )
				            .UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(typetime).OnComplete(PlayHitWood));
			}

	}
	// Update is called once per frame
	void Update () {
		info.Text = infoTextStr;//把只comput出來的值讓他正常顯視出來 
	}
}

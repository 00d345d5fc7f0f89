/*
 * Runs the in-race HUD and input for the car held by GameRunCtrl. init, called from
 * GameRunCtrl.Start, wires up the boost, accelerate and shoot buttons and caches the car; pressing
 * boost or accelerate in the ready state starts the run. Each FixedUpdate maps car state onto the
 * gauges, the progress bar and the championship clock, and shows one queued message at a time. It
 * also ends the run when the car stays too slow or runs dry, scheduling the attack or lose menu
 * once through hasAddDelayFunction. Tweens use time-scale-independent updates, so they keep moving
 * while the pause menu holds Time.timeScale at 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;


public class GameRunUI : MonoBehaviour {
	public tk2dButton boostButton;
	public tk2dButton accelerateButton;
	
	public tk2dButton shootButton;
	public bool gunInFireMode;
	public EasyFontTextMesh gunMissText;
	public float gunMissTextShowLeftTime;
	public bool gunMissInShow;
	public float gunMissShowTime = 0.3f;
	
	public tk2dButton menuButton;
	
	public EasyFontTextMesh gunnumberText;
	public EasyFontTextMesh infoText;
	
	public EasyFontTextMesh championtimetxt;
	public float championtime;
	
	public tk2dSprite menuimage;
	public bool isPause;
	public Transform stopMenu;
	public AttackCompleteMenu attackMenu;
	public WinMenu winmenu;
	public RaceComplete racecompletemenu;
	public LoseMenu losemenu;
	
	public EasyFontTextMesh speedText;
	
	public Transform boostMask;
	public float boosterRotationLimit;
	public float boosterRotationbegin;
	public float boosterFlashIntervalTime = 0.5f;
	
	
	
	public Transform speedArrow;
	
	
	public EasyFontTextMesh fuleLeftText;
	
	public tk2dTiledSprite carpoint;
	public float carPointXPositionLimit;
	public Transform maxDistanceTileSprite;
	public float maxDistanceTileSpriteLimitLength;
	
	/// <summary>
	/// Queue of messages for infoText. ShowTextCtrl takes the head only while no message is
	/// sliding.
	/// </summary>
	private List<string> showList = new List<string>();
	public string[] addTextList;
	
	bool isShowing;
	
	[HideInInspector]
	public CarCtrl car;
	
	public float distan = 0f;
	//每帧, 对车辆性能检测
	private float tooSlowDelay = 1f;
	/// <summary>
	/// Seconds the car may stay at or below slowSpeed before the run ends; Start sets it to 2.5.
	/// </summary>
	private float slowDelayTime = 1f;
	private float slowSpeed=0.5f;
	/// <summary>
	/// Linear drag put on the car when the run is lost.
	/// </summary>
	private float carGameOverDrag = 15;

	public float CarGameOverDrag {
		get {
			return carGameOverDrag;
		}
	}
	

	public GameObject blackBackdrop;
	
	public AudioSource pageMenuEffect;
	
	public tk2dSprite boosterPoint;
	
	
	public AudioSource textScroll;
	
	
	/// <summary>
	/// Guards the one-time scheduling of the end menu. Both DealCarSpeed and the gameover branch of
	/// FixedUpdate check and set it.
	/// </summary>
	public bool hasAddDelayFunction=false;
	
	void Start(){
		HideBlackBackdrop();
		
		menuButton.ButtonPressedEvent+=OnMenu;
		Sequence s = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
		s.Append(HOTween.To(infoText.transform,0.1f,new TweenParms().Prop("localPosition",new Vector3(-35,0,0),false).Ease(EaseType.EaseOutExpo)));
		s.Append(HOTween.To(infoText.transform,0.1f,new TweenParms().Prop("localPosition",new Vector3(-35,0,0),false).Ease(EaseType.EaseInExpo)));
		s.Play();
		
		
		// Without boost equipped, the button is shrunk to zero scale and the marker is hidden;
		// otherwise the marker starts blinking.
		if(Main.GetSingle().nowcarData.boostEquip){
			FlashBoosterPoint();
		}else{
			boostButton.gameObject.transform.localScale=new Vector3(0,0,0);
			
			boosterPoint.renderer.enabled=false;
		}
		
		if(!Main.GetSingle().nowcarData.gunEquip){
			shootButton.gameObject.transform.localScale=Vector3.zero;
		}
		
		// The run counter rises on every level start but is written to storage only in story mode.
		Main.GetSingle().attack++;
		
		
		if(Main.GetSingle().mode == Main.STORY){
			ES2.Save(Main.GetSingle().attack,"story.txt?tag=attack");
			Main.GetSingle().Save();
			championtimetxt.gameObject.transform.localScale=new Vector3(0,0,0);
		}
		
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			championtimetxt.Text="00:00.00s";
			championtime=0;
		}
		distan = 0;
		slowDelayTime = 2.5f;
		tooSlowDelay = slowDelayTime;
	}
	
	void ShowDay(){
	}
	
	void OnMenu(tk2dButton evt){
		// Pause toggling is ignored once the run has ended.
		if(Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.run || Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.ready){
			if(!isPause){
				ShowStopMenu();
			}else{
				HideStopMenu();
			}
		}
		
	}
	
	public void MapChampionTime(){
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP && Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.run){
			// Inside FixedUpdate, Unity reports the fixed step as Time.deltaTime, so the clock
			// advances by one step per call.
			championtime+=Time.deltaTime;
			championtimetxt.Text=Main.ReturnTime(championtime);
		}
	}
	
	public void ShowStopMenu(){
		
		Debug.Log("ShowStopMenu");
		
		ShowBlackBackdrop();
		
		isPause = true;
		
		// A time scale of 0 stops physics and scaled updates, so the menu tween has to use the
		// independent update type to move at all.
		Time.timeScale=0;
		HOTween.Kill(stopMenu);
		stopMenu.localPosition = new Vector3(0,40,stopMenu.localPosition.z);
		Debug.Log("stopMenu : position : "+stopMenu.localPosition);
		HOTween.To(stopMenu,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,-18)).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	
	public void HideStopMenu(){
		menuimage.SetSprite("menustop");
		
		isPause = false;
		
		Time.timeScale=1;
		HOTween.Kill(stopMenu);
		HOTween.To(stopMenu,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,40,-18)).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(HideBlackBackdrop));
	}
	
	
	void BoostDown(tk2dButton evt){
		BoostDown();
	}
	
	void BoostDown(){
		// Boost is ignored once spent. The first press in the ready state also releases the car
		// and starts the run.
		if(car.boosCanUse){
			if(Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready){
				car.rigidbody2D.isKinematic=false;
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.run);
			}
			if(Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.gameover && Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.win){
				Main.GetSingle().gameRunctrl.car.boostOpen=true;
				
				Main.GetSingle().PlaySoundEffect("nos",1f,1f,0f,0f);
				
			}
		}
	}
	
	
	void BoostUp(tk2dButton evt){
		 BoostUp();
	}
	
	public void BoostUp(){
		Main.GetSingle().gameRunctrl.car.boostOpen=false;
		
		if(Main.GetSingle().isSoundOn){
			AudioController.Stop("nos",0.5f);
		}
	}
	
	void ShootButtonDown(tk2dButton evt){
		gunInFireMode = true;
	}
	
	void ShootButtonUp(tk2dButton evt){
		gunInFireMode = false;
	}
	
	public void ShowGunMissText(){
		gunMissText.gameObject.SetActive(true);
		gunMissInShow = true;
		gunMissTextShowLeftTime = gunMissShowTime;
	}
	
	public void HideGunMissText(){
		gunMissText.gameObject.SetActive(false);
		gunMissInShow = false;
	}
	
	
	void AccelerateDown(tk2dButton evt){
		AccelerateDown();
	}
	
	void AccelerateDown(){
		// Same run-starting step as boost. Holding sets the drive direction to 1, and releasing
		// sets it to 0.
		if(Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready){
			car.rigidbody2D.isKinematic=false;
			Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.run);
			
		}
		Main.GetSingle().gameRunctrl.car.dir=1;
	}
	
	void AccelerateUp(tk2dButton evt){
		AccelerateUp();
	}
	
	public void AccelerateUp(){
		Main.GetSingle().gameRunctrl.car.dir=0;
	}
	
	public void init(){
		boostButton.ButtonDownEvent+=BoostDown;
		boostButton.ButtonUpEvent+=BoostUp;
		
		accelerateButton.ButtonDownEvent+=AccelerateDown;
		accelerateButton.ButtonUpEvent+=AccelerateUp;
		
		shootButton.ButtonDownEvent+=ShootButtonDown;
		shootButton.ButtonUpEvent+=ShootButtonUp;
		
		car = Main.GetSingle().gameRunctrl.car;
	}
	
	void MapPoint(){
		
		Vector3 position = maxDistanceTileSprite.localPosition;
		Vector2 dimen = carpoint.dimensions;
		
		
		// distan is the car's fraction of the start-to-end span; both values are clamped to 0..1
		// before scaling. Example: start 0, end 1000 and the car at 250 give 0.25.
		distan = (Main.GetSingle().gameRunctrl.car.transform.position.x - Main.GetSingle().gameRunctrl.start.position.x) / (Main.GetSingle().gameRunctrl.end.position.x - Main.GetSingle().gameRunctrl.start.position.x);
		
		position.x = Mathf.Clamp01 (Main.GetSingle ().gameRunctrl.maxdistan) * carPointXPositionLimit;
		maxDistanceTileSprite.localPosition = position;
		
		dimen.x = Mathf.Clamp01 (distan) * maxDistanceTileSpriteLimitLength;
		
		carpoint.dimensions = dimen;
		
	}
	
	public void ShowText(string info,int type){
		
		infoText.Text = info.ToUpper();
		
		if(type == 1){
			// Type 1 slides the text from x 35 to 0 and on to -35, 0.7 s each, and ShowOver then
			// clears isShowing. Other types only set the text and leave isShowing as it was.
			infoText.transform.localPosition = new Vector3(35f,0,0);
			Sequence s = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
			s.Append(HOTween.To(infoText.transform,0.7f,
				new TweenParms().Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseOutExpo).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
			s.Append(HOTween.To(infoText.transform,0.7f,
				new TweenParms().Prop("localPosition",new Vector3(-35f,0,0),false).Ease(EaseType.EaseInExpo).UpdateType(UpdateType.TimeScaleIndependentUpdate).
									OnComplete(ShowOver)));
			s.Play();
			isShowing = true;
		}
	}
	
	void ShowOver(){
		Debug.Log("ShowOver");
		isShowing = false;
		HOTween.Kill(this.infoText.transform);
	}
	
	void MapSpeedArrow(){
		// Speed is shown as velocity magnitude times 3.6, the m/s to km/h factor. The needle runs
		// from 180 degrees at rest to 0 at 90 units per second; for example, 45 gives 90 degrees.
		speedText.Text = Mathf.FloorToInt(car.rigidbody2D.velocity.magnitude*3.6f).ToString();
		speedArrow.localRotation = Quaternion.Euler(0,0,Mathf.Clamp(180f-car.rigidbody2D.velocity.magnitude*2f,0,180));
	}
	
	void MapGunNumber(){
		if(car.gunOpen){
			gunnumberText.Text = ""+ car.gunNumber;
		}else{
			gunnumberText.Text = "0";
		}
	}
	
	void MapBoostArrow(){
		if(car.boosCanUse){
			boostMask.localRotation = Quaternion.Euler(0,0,boosterRotationbegin-car.boostTime/car.maxBooster*boosterRotationLimit);
			// -0.1 marks boost as spent, so the message and the disabling happen only once.
			if(car.boostTime<0 && car.boostTime!=-0.1f){
				car.boostTime=-0.1f;
				showList.Add("Out of boost !");
				car.boosCanUse=false;
			}
		}else{
			boostMask.rotation = Quaternion.Euler(0,0,boosterRotationbegin);
		}
	}
	
	void MapFuleArrow(){
		
		if(Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.run || Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.ready){
			fuleLeftText.Text =""+((int)(car.fuel*10));
			// -1000 is left out of the out-of-fuel handling. The accelerate button's enabled flag
			// makes the message and the release happen only once.
			if(car.fuel<0 && car.fuel!=-1000){
				
				if(car.boostTime<0){
					BoostUp();
				}
				
				if(accelerateButton.enabled){
					showList.Add("Out of fuel !");
					accelerateButton.enabled=false;
					AccelerateUp();
				}
			}
		}
	}
	
	void DealCarSpeed(){
		
		if(Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run){
			// Only forward velocity counts, so reversing also runs the timer down. Example: with a
			// 0.02 s fixed step, 125 steps in a row at or below 0.5 end the run.
			if(car.rigidbody2D.velocity.x<=slowSpeed){
				tooSlowDelay-=Time.fixedDeltaTime;
				if(tooSlowDelay<=0){
					
					Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.gameover);
					BoostUp();
					
					car.rigidbody2D.drag = carGameOverDrag;
					showList.Add("Too Slow!");
						
					if(!hasAddDelayFunction){
						if(Main.GetSingle().mode==Main.STORY){
							Main.GetSingle().timeManager.AddDelayFunction("Show",Main.GetSingle().gameRunctrl.gameRunUi.attackMenu.gameObject,3f);
						}
						if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
							Main.GetSingle().timeManager.AddDelayFunction("Show",Main.GetSingle().gameRunctrl.gameRunUi.losemenu.gameObject,3f);
						}
						hasAddDelayFunction=true;
					}
				}
			}else{
				tooSlowDelay = slowDelayTime;
			}
		}
	}
	
	public void AddText(){
		// Queues a random phrase with slow motion on a 5-in-100 roll per call, or whenever the
		// frame rate reads below 30. Either way it happens only when the queue is empty and
		// nothing is showing.
		if(Random.Range(0,100)<5 && showList.Count==0 && !isShowing){
			showList.Add(addTextList[Random.Range(0,addTextList.Length)]);
			Main.GetSingle().timeManager.SlowMotion(0.2f,0.7f,5);
		}
		
		if(Main.GetSingle().showfps.f_Fps<30 && showList.Count==0 && !isShowing){
			
			showList.Add(addTextList[Random.Range(0,addTextList.Length)]);
			
			Main.GetSingle().timeManager.SlowMotion(0.2f,0.7f,5);
		}
	}
	
	public void AddText(string text, bool slowMotion = true){
		// The text is dropped, not queued, when a message is pending or showing.
		if(showList.Count==0 && !isShowing){
			showList.Add(text);
			if(slowMotion){
				Main.GetSingle().timeManager.SlowMotion(0.2f,0.7f,5);
			}
		}
	}
	
	void ShowTextCtrl(){
		if(!isShowing && showList.Count>0){
			ShowText(showList[0],1);
			showList.RemoveAt(0);
			
		}
	}
	
	void Update(){
		if(gunMissInShow){
			gunMissTextShowLeftTime-=Time.deltaTime;
			if(gunMissTextShowLeftTime < 0){
				HideGunMissText();
			}
		}
		
		// Device tilt beyond ±0.05 on x sets car.angledir to 1 or -1; tilt inside that band gives
		// 0.
		if(Input.acceleration.x>0.05f){
			car.angledir=1;
		}else if(Input.acceleration.x <-0.05f){
			car.angledir=-1;
		}else{
			car.angledir=0;
		}
	}
	
	void FixedUpdate () {
		
		MapChampionTime();
		
		MapPoint();
		MapSpeedArrow();
		MapGunNumber();
		MapFuleArrow();
		MapBoostArrow();
		ShowTextCtrl();
		
		DealCarSpeed();
		
		if(Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.gameover){
			// After game over, once the car is slow and out of fuel, drag is applied and the end
			// menu is scheduled. Fuel is then pinned at -1.
			if(car.rigidbody2D.velocity.x<=slowSpeed && car.fuel<=0){
				
				car.rigidbody2D.drag = carGameOverDrag;
				
				if(!hasAddDelayFunction){
					if(Main.GetSingle().mode==Main.STORY){
						Main.GetSingle().timeManager.AddDelayFunction("Show",Main.GetSingle().gameRunctrl.gameRunUi.attackMenu.gameObject,3f);
					}
					if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
						Main.GetSingle().timeManager.AddDelayFunction("Show",Main.GetSingle().gameRunctrl.gameRunUi.losemenu.gameObject,3f);
					}
					hasAddDelayFunction=true;
				}
						
				car.fuel=-1;
			}
		}
		
	}
	
	public void ShowBlackBackdrop(){
		blackBackdrop.gameObject.SetActive(true);
	}
	
	public void HideBlackBackdrop(){
		blackBackdrop.gameObject.SetActive(false);
		
	}
	
	public void PlayPageMenuEffect(){
		if(Main.GetSingle().isSoundOn){
			pageMenuEffect.Play();
		}
	}
	
	public void FlashBoosterPoint(){
		
		// Toggles visibility, then a scale tween lasting boosterFlashIntervalTime serves as a
		// timer that calls this method again. The marker keeps blinking from then on.
		boosterPoint.renderer.enabled = !boosterPoint.renderer.enabled;
		
		HOTween.To(boosterPoint.gameObject.transform,boosterFlashIntervalTime,new TweenParms().
			Prop("localScale",new Vector3(1,1,1),false).
			OnComplete(FlashBoosterPoint).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		
		
	}
	
	public void PlayTextScroll(){
		if(Main.GetSingle().isSoundOn){
			textScroll.Play();
		}
	}
	
	public void StopTextScroll(){
		textScroll.Stop();
	}
}

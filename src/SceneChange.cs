/*
 * Runs a loading overlay, loaded from the "changepage" resource, that fades in, loads a level
 * asynchronously, shows progress and then fades out and removes itself. ChangeScene and
 * ChangeSceneWithFun create the overlay, store the level name and start the fade-in. When the
 * backdrop fade-in completes, Step1 or Step1Fun starts the load; Step1Fun first sends the stored
 * message to the stored target. FixedUpdate cycles the dot sprites, widens the progress bar and
 * moves the mask from the load progress. Once progress passes 0.99, EndColor fades everything out
 * and Step2 destroys the overlay and clears inLoading.
 */
using UnityEngine;
using Holoville.HOTween;

public class SceneChange : MonoBehaviour
{
	public string changename;
	public tk2dTiledSprite     textinfo;
	public tk2dTiledSprite textinfo2;
	private bool             hasload=false;
	public GameObject messtaget;
	public string messfun;
	
	public GameObject shakeGameObject;
	private static bool initShakeCamera = true;
	
	/// <summary>
	/// True from the moment an overlay is created until Step2 destroys it, so other code can tell a
	/// level change is underway.
	/// </summary>
	public static bool inLoading = false;
	
	public tk2dSprite[] points;
	public int pointsState = 0;
	public float stateInterval = 1;
	public float nextStateLeftTime = 0;
	public bool inChangeStates = false;
	
	public tk2dTiledSprite loadingTileSprite;
	public Vector2 dimensionsLimit;
	public Vector2 dimensionsVector;
	public Color lightColor = new Color(1,1,1,1);
	public Color darkColor = new Color(1,1,1,0);
	
	/// <summary>
	/// Points at the most recently created overlay, which is the one ChangeScene and
	/// ChangeSceneWithFun configure.
	/// </summary>
	public static SceneChange sceneChangeControl;
	public static bool startWithFun = false;
	
	public static void ChangeScene(string scenename)
	{
		// Each call creates a new overlay instance.
		GameObject loadingPage = (GameObject)Instantiate(Resources.Load("changepage"));
		sceneChangeControl = loadingPage.GetComponent<SceneChange>();
		sceneChangeControl.changename = scenename;
		sceneChangeControl.StarChange();
		inLoading = true;
		initShakeCamera = true;
		startWithFun = false;
		sceneChangeControl.inChangeStates = true;
		sceneChangeControl.SetPointState(0);
	}
	
	public static void ChangeSceneWithFun(string scenename,string fun,GameObject targe)
	{
		GameObject loadingPage = (GameObject)Instantiate(Resources.Load("changepage"));
		sceneChangeControl = loadingPage.GetComponent<SceneChange>();
		sceneChangeControl.changename = scenename;
		sceneChangeControl.messtaget = targe;
		sceneChangeControl.messfun = fun;
		sceneChangeControl.StarChangeWithfun();
		inLoading = true;
		initShakeCamera = true;
		startWithFun = true;
		sceneChangeControl.inChangeStates = true;
		sceneChangeControl.SetPointState(0);
	}
	
	void StarChangeWithfun()
	{
		BeginColor();
		// Step1Fun starts the load only after this 0.5 second backdrop fade completes, so the
		// level change stays hidden behind the overlay.
		HOTween.To(GetComponent<tk2dSlicedSprite>(),0.5f,new TweenParms().Prop("color",lightColor).OnComplete(Step1Fun));
	}
	
	void BeginColor()
	{
		// Keeps the overlay alive through the level load, so it can show progress and fade out in
		// the new level.
		DontDestroyOnLoad(this.gameObject); 
		textinfo.color = darkColor;
		HOTween.To(textinfo,0.5f,new TweenParms().Prop("color",lightColor));
		
		textinfo2.color = darkColor;
		HOTween.To(textinfo2,0.5f,new TweenParms().Prop("color",lightColor));
		
		for(int i=0;i<points.Length;i++)
		{
			points[i].color = darkColor;
			HOTween.To(points[i],0.5f,new TweenParms().Prop("color",lightColor));
		}
		
		GetComponent<tk2dSlicedSprite>().color = darkColor;
		
		//ladingTile Begin State
		Color originColor = loadingTileSprite.color;
		// The progress bar starts transparent with zero width at full height, then fades in while
		// growing to half of dimensionsLimit.x; FixedUpdate fills the other half from load
		// progress.
		originColor.a = 0;
		loadingTileSprite.color = originColor;
		// The same colour is reused with full alpha as the fade-in target.
		originColor.a = 1;
		Vector2 targetDimensions = Vector2.zero;
		targetDimensions.y = dimensionsLimit.y;
		
		loadingTileSprite.dimensions = targetDimensions;
		targetDimensions.x = dimensionsLimit.x / 2;
		HOTween.To(loadingTileSprite,0.5f,new TweenParms().Prop("color",originColor).Prop("dimensions",targetDimensions));
	}
	
	void StarChange()
	{
		BeginColor();
		
		HOTween.To(GetComponent<tk2dSlicedSprite>(),0.5f,new TweenParms().Prop("color",lightColor).OnComplete(Step1));
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void Step1Fun()
	{
		// The message is sent before the load starts, while the old level is still loaded.
		if(messtaget!=null)
		{
			messtaget.SendMessage(messfun);
		}
		Debug.Log("Load Level "+changename);
		loadingProcess = Application.LoadLevelAsync(changename);
		processPercent = loadingProcess.progress;
		hasEndColor = false;
		// Cleared once the load has started, since the name is no longer needed.
		changename = string.Empty;
		hasload = true;
	}
	
	public bool hasEndColor = false;
	/// <summary>
	/// Sets hasEndColor first so FixedUpdate starts the fade-out only once; Step2 runs when the
	/// backdrop fade finishes.
	/// </summary>
	void EndColor()
	{
		hasEndColor = true;
		
		float time = 0.5f;
		
		HOTween.To(textinfo,time,new TweenParms().Prop("color",darkColor));
		HOTween.To(textinfo2,time,new TweenParms().Prop("color",darkColor));
		
		for(int i=0;i<points.Length;i++)
		{
			HOTween.To(points[i],time,new TweenParms().Prop("color",darkColor));
		}
		
		Color originColor = loadingTileSprite.color;
		originColor.a = 0;
		
		// The bar goes to full width while fading out, so it reads as complete.
		HOTween.To(loadingTileSprite,time,new TweenParms().Prop("dimensions",dimensionsLimit).Prop("color",originColor));
		
		HOTween.To(GetComponent<tk2dSlicedSprite>(),time,new TweenParms().Prop("color",darkColor).OnComplete(Step2));
	}
	
	void Step1()
	{
		loadingProcess = Application.LoadLevelAsync(changename);
		processPercent = loadingProcess.progress;
		hasEndColor = false;
		changename = string.Empty;
		hasload = true;
		
		inChangeStates = true;
		SetPointState(0);
	}
	
	// Update is called once per frame
	void Update () 
	{   
		Debug.Log("Loading Page Position : "+this.gameObject.transform.position);
	
		if(hasload==true)
		{
			hasload = false;
		}
	}
	
	void FixedUpdate()
	{
		if(inChangeStates)
		{
			nextStateLeftTime -= Time.fixedDeltaTime;
			if(nextStateLeftTime <= 0)
			{
				nextStateLeftTime = stateInterval;
		
				// Counts 0 to points.Length and wraps. With 3 points the states are 0, 1, 2, 3, 0:
				// all hidden, then one, two and three dots shown.
				SetPointState( (pointsState + 1) % (points.Length + 1));
			}
		}
		
		
		
		// process TiledSprite display percent
		if(loadingProcess!=null)
		{
			processPercent = loadingProcess.progress;

			
			// Width runs from half to all of the limit, truncated to whole units. With limit x 200
			// and progress 0.5: 100 + 100 * 0.5 = 150.
			dimensionsVector.x = (int)(dimensionsLimit.x/2 + (dimensionsLimit.x/2) * processPercent );
			loadingTileSprite.dimensions = dimensionsVector;
			// hasEndColor stops EndColor from being started again on later steps while progress
			// stays high.
			if(processPercent>0.99f && !hasEndColor)
			{
				EndColor();
			}
			
		}
		
		
		Vector2 nowDimension = loadingTileSprite.dimensions;
		// Moves the mask linearly between maskPositionLimit.x and .y by the bar's filled fraction.
		// With limits -100 and 100 and width 150 of 200: -100 + 200 * 0.75 = 50.
		maskTargetPosition.x = maskPositionLimit.x + (maskPositionLimit.y-maskPositionLimit.x)*(nowDimension.x/dimensionsLimit.x);
		depthMask.transform.localPosition = maskTargetPosition;
		
	}
	
	private void Step2()
	{
		// Restarts the car's engine sound once the overlay is gone, if a run controller and car
		// exist.
		if(Main.GetSingle().gameRunctrl!=null && Main.GetSingle().gameRunctrl.car!=null){
			Main.GetSingle().gameRunctrl.car.PlayMotoAudio();
		}
		
		Destroy(this.gameObject);
		inLoading = false;
	}
	
	private void ShakeCamera(GameObject shakeGameObject, float m_time){
		iTween.ShakePosition(shakeGameObject,
							iTween.Hash("time",m_time,
										"name","ShakeCarCamera",
										"x",1,"y",1,
										"islocal",true,
										"ignoretimescale",true));//输入震动时间、东西南北四个方向的震动距离。
	}
	
	public void SetPointState(int state)
	{
		pointsState = state;
		// States above points.Length are clamped. State 0 hides every dot. Any other state
		// activates only the dot at state - 1, so the earlier dots stay visible from the previous
		// steps.
		if(pointsState>points.Length)
		{
			pointsState = points.Length;
		}
		if(pointsState == 0)
		{
			for(int i=0;i<points.Length;i++)
			{
				points[i].gameObject.SetActive(false);
			}
		}
		else
		{
			points[pointsState-1].gameObject.SetActive(true);
		}
	}
	
	public float processPercent = 0;
	
	public AsyncOperation loadingProcess;
	
	public GameObject depthMask;
	public Vector2 maskPositionLimit;
	public Vector3 maskTargetPosition;
	
	public void BeginDestroy () 
	{
	}
}

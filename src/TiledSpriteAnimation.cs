/*
 * Plays the title-screen intro. Awake resets Time.timeScale, hides the logo and, if playOnWake is
 * set, starts the sequence after 0.5 s. StartLogoAnimation disables the play button and tweens the
 * logo in; when that finishes, StartShowTiledSpriteAnimation runs the tiled-sprite growth, the
 * sounds, the shake, the blood flashes and the scratch path together. EndShowTiledSpriteAnimation
 * re-enables the play button. Sounds play only when Main's sound flag is on, and the background
 * music waits 1.5 s.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using System.Collections;

public class TiledSpriteAnimation : MonoBehaviour 
{
	public tk2dTiledSprite tiledSprite;
	public Vector2 dimensionsLimit;
	public Vector2 dimensions;
	public Vector3 tiledSpriteTargetPosition;
	public Vector3 tiledSpriteTargetScale;
	
	public tk2dSlicedSprite[] bloodySprite;
	public Color[] bloodColor;
	
	public GameObject logoName;
	public Vector3 targetLogoPosition;
	public Vector3 targetLogoScale;
	
	public float m_time;
	
	public tk2dButton playButton;
	
	public bool playOnWake = false;
	
	private bool showingAnimation = false;
	
	public AudioSource splat;
	public AudioSource hurt;
	public AudioSource logoShow;
	
	void Awake()
	{
		Time.timeScale = 1;;//在StopScreen、ChanpionShowScreen等地方可能涉及到游戏中的时间变化，返回主页面要置为1.
		logoName.SetActive(false);
		showingAnimation = false;
		if(playOnWake)
		{
			StartCoroutine(StartAnimation(0.5f));
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
    public GameObject zombieScratch;
    public float[] scratchTimes;
    public GameObject[] scratchPositions;
	
	void StartLogoAnimation()
	{
		playButton.enabled = false;
		showingAnimation = true;
		dimensions = dimensionsLimit;
		dimensions.y = 0;
		logoName.SetActive(true);
		PlayLogoShowSound();
		// Takes 0.1 s after a 0.1 s delay. The rest of the intro starts only on its completion.
		HOTween.To(logoName.transform,0.1f,
			new TweenParms().
				Prop("localPosition",targetLogoPosition)
				.Prop("localScale",targetLogoScale)
				.Delay(0.1f)
				.Ease(EaseType.Linear)
				.OnComplete(StartShowTiledSpriteAnimation)
		);
	}
	
	void StartShowTiledSpriteAnimation()
	{
        StartCoroutine(PlayBgMusic(1.5f));
		HOTween.To(playButton.transform,m_time,new TweenParms().Prop("localRotation",new Vector3(0,0,0)).Delay(0.1f));
		HOTween.To(tiledSprite,0.2f,new TweenParms().Prop("dimensions",dimensionsLimit).Ease(EaseType.Linear).Delay(0.3f));
		// The tween targets the transform's current position, so nothing moves. It acts as a
		// timer: the splat sound plays on play, and the hurt sound and shake play on completion.
		HOTween.To(splat.gameObject.transform,0.2f,new TweenParms().Prop("localPosition",splat.gameObject.transform.localPosition).Delay(0.2f).OnPlay(PlaySplat).OnComplete(PlayHurt));
		for(int i=0;i<bloodySprite.Length;i++)
		{
			// bloodColor needs at least as many entries as bloodySprite. Each tween goes to its
			// colour and back, and each completion calls EndShowTiledSpriteAnimation, so that runs
			// once per blood sprite.
			HOTween.To(bloodySprite[i],m_time,new TweenParms().Prop("color",bloodColor[i]).Ease(EaseType.Linear).Loops(2,LoopType.YoyoInverse).OnComplete(EndShowTiledSpriteAnimation).Delay(0.3f));
		}
		
		BeginScratchAnimation();
	}
	
    public void BeginScratchAnimation()
    {
        // Moves zombieScratch through the scratch positions one after another. scratchTimes[i] is
        // the duration of the i-th leg, so it needs at least as many entries as scratchPositions.
        Sequence _seq = new Sequence(new SequenceParms());
        for (int i = 0; i < scratchPositions.Length; i++)
        {
            _seq.Append(HOTween.To(zombieScratch.transform, scratchTimes[i], new TweenParms().Prop("localPosition", scratchPositions[i].transform.localPosition)));
        }

        _seq.Play();
	}
	
	void EndShowTiledSpriteAnimation()
	{
		// Parents the tiled sprite to the play button, so the sprite follows it from then on.
		tiledSprite.gameObject.transform.parent = playButton.gameObject.transform;
		playButton.enabled = true;
		showingAnimation = false;
	}
	
	private void PlaySplat()
	{
		if(Main.GetSingle().isSoundOn)
		{
			splat.Play();
		}
	}
	
	private void PlayHurt()
	{
		if(Main.GetSingle().isSoundOn)
		{
			hurt.Play();
		}
		ShakeCamera();
	}
	
	void ShakeCamera()
	{
		// Shakes this object, not a camera, by up to 1 unit in x and y for m_time seconds. The
		// shake is unaffected by Time.timeScale.
		iTween.ShakePosition(this.gameObject,
							iTween.Hash("time",m_time,
										"name","ShakeCarCamera",
										"x",1,"y",1,
										"islocal",true,
										"ignoretimescale",true));//输入震动时间、东西南北四个方向的震动距离。
	}
	
	private void PlayLogoShowSound()
	{
		if(Main.GetSingle().isSoundOn)
		{
			logoShow.Play();
		}
	}

    public IEnumerator PlayBgMusic(float time)
    {
        yield return new WaitForSeconds(time);
        
        if(Main.GetSingle().isMusicOn)
        {
            Main.GetSingle().PlayMyMusic("music",1);
        }
    }
	
	public IEnumerator EndPlayButtonEnable(float time)
	{
		yield return new WaitForSeconds(time);
		// Re-enables the play button after the given delay.
		playButton.enabled = true;
	}
	
	public IEnumerator StartAnimation(float time)
	{
		yield return new WaitForSeconds(time);
		StartLogoAnimation();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate()
	{
	}
}

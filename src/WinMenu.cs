/*
 * Runs the end-of-level results panel. StartShow runs once: it records the star grade, score,
 * level unlocks and best distance, then pans the camera and calls Show when the pan finishes. Show
 * grants the cash, pauses the game with timeScale 0, and animates the counters, stars and record
 * badge on tweens that ignore time scale. Update copies those tweened fields into the text meshes.
 * OnOk restores time scale and leaves the scene for one of three destinations.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class WinMenu : MonoBehaviour {
    public tk2dButton okButton;
    public tk2dButton playAgain;
    public tk2dButton garageButton;
    /// <summary>
    /// Replaced in StartShow by the world-x span between the run's start and end markers.
    /// GetLevelStarGrade and the distance text both depend on it.
    /// </summary>
    public float levelLength = 1500f;
    public EasyFontTextMesh distanceText;
    public EasyFontTextMesh monstersKillText;
    public EasyFontTextMesh totalCashText;
    public EasyFontTextMesh totalScoreTextMesh;
    public Transform[] starList;
    public int score;
    public float nowdistance;
    public float startPitch = 0.8f;
    public float addPitch = 0.2f;

    public bool isStart;
    public int monsterKill;
    public GameObject newHighScore;
    public AudioSource starSound;
    public AudioSource hitWood;
    int levelStarGrade;
    public bool newRecord;
    public bool hasBeginShow;
    /// <summary>
    /// Fraction of combined fuel and boost left at the finish: above 0.05 earns two stars, and
    /// above 0.10 earns three.
    /// </summary>
    static float starleftPercent = 0.05f;
	// Use this for initialization
	void Start () {
        // Parks the panel at (80, 40) until Show moves it to (0, 40) and slides it to (0, 0).
        transform.localPosition = new Vector3(80,40,transform.localPosition.z);
	}
    /// <summary>
    /// hasBeginShow makes repeated calls no-ops, so rewards, unlocks and button subscriptions
    /// happen only once.
    /// </summary>
    public void StartShow() {
        if (hasBeginShow)
        {
            return;
        }
        hasBeginShow = true;
        levelLength = Main.GetSingle().gameRunctrl.end.position.x - Main.GetSingle().gameRunctrl.start.position.x;
        Debug.Log("Win Level "+Main.GetSingle().nowLevel);
        Vector3 endpos = Main.GetSingle().gameRunctrl.end.position;
        // After 3 s, the camera moves over 2 s to the end marker's height, keeping its x and z.
        // Show runs when that move completes.
        HOTween.To(Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform, 2f,
            new TweenParms().Prop("position",new Vector3( Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform.position.x,endpos.y,Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform.position.z))
            .Ease(EaseType.Linear)
            .Delay(3)
            .OnComplete(Show));

        // All three buttons share OnOk, which tells them apart by comparing the sender.
        okButton.ButtonPressedEvent += OnOk;
        playAgain.ButtonPressedEvent += OnOk;
        garageButton.ButtonPressedEvent += OnOk;

        // distan is treated as a fraction of the level; Update multiplies it by levelLength to get
        // metres. It is clamped to 0–1 before saving under a key built from the scene name.
        if (Main.GetSingle().gameRunctrl.gameRunUi.distan > Main.GetSingle().gameRunctrl.maxdistan)
        {
            ES2.Save(Mathf.Clamp01( Main.GetSingle().gameRunctrl.gameRunUi.distan),"story.txt?tag="+Application.loadedLevelName+"maxdistance");
        }

        // Clamps nowLevel to the last valid index before it indexes the per-level arrays below and
        // in GetLevelStarGrade.
        if (Main.GetSingle().nowLevel > Main.TotalLevelCount - 1)
        {
            Main.GetSingle().nowLevel = Main.TotalLevelCount - 1;
        }
        // Must follow the levelLength assignment above, because the score formula inside uses it.
        // This call also sets newRecord and levelScore, which Show animates.
        levelStarGrade = GetLevelStarGrade();
       

        // Unlocks every level up to and including the next one, bounded by the array length. On
        // level 3 this unlocks levels 0 to 4.
        for (int i = 0; i <= Main.GetSingle().nowLevel + 1 && i < Main.GetSingle().levelUnlock.Length; i++)
        {
            Main.GetSingle().levelUnlock[i] = true;
        }

        // Keeps the best star grade ever reached on this level; a worse run leaves it unchanged.
        if (levelStarGrade > Main.GetSingle().levelStarGrade[Main.GetSingle().nowLevel])
        {
            Main.GetSingle().levelStarGrade[Main.GetSingle().nowLevel] = levelStarGrade;
        }
    }

    /// <summary>
    /// Called when the camera tween completes. The cash amount is distan × that level's
    /// distancdMoney plus 20 per kill. With distan 1, a rate of 500 and 10 kills, that is 700.
    /// </summary>
    public void Show()
    {
        Main.GetSingle().gameRunctrl.gameRunUi.ShowBlackBackdrop();
        // The cash is granted once here.
        Main.GetSingle().AddMoney((int)(Main.GetSingle().gameRunctrl.gameRunUi.distan * Main.GetSingle().gameRunctrl.distancdMoney[Main.GetSingle().nowLevel] + Main.GetSingle().gameRunctrl.monsterKill * 20));

        // Pausing the game would stall normal tweens. Every tween below therefore uses
        // TimeScaleIndependentUpdate.
        Time.timeScale = 0; 
        transform.localPosition = new Vector3(0, 40, transform.localPosition.z);
        HOTween.To(transform, 0.5f, new TweenParms()
       .Prop("localPosition", new Vector3(0, 0, transform.localPosition.z))
       .Ease(EaseType.Linear)
       .UpdateType(UpdateType.TimeScaleIndependentUpdate));

        // The counters restart from zero and count up over 1 s after a 0.5 s delay. Score starts
        // at 1.5 s, and its completion stops the text-scroll effect that the kill counter started.
        monsterKill = 0;
        HOTween.To(this, 1, new TweenParms()
                 .Prop("monsterKill",Main.GetSingle().gameRunctrl.monsterKill)
                 .Ease(EaseType.Linear)
                 .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                 .OnPlay(PlayTextScroll)
                 .Delay(0.5f)); 
        nowdistance = 0;
        HOTween.To(this, 1, new TweenParms()
                 .Prop("nowdistance", Main.GetSingle().gameRunctrl.gameRunUi.distan)
                 .Ease(EaseType.Linear)
                 .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                 .Delay(0.5f));

        HOTween.To(this, 1, new TweenParms()
             .Prop("score",Main.GetSingle().gameRunctrl.levelScore)
             .Ease(EaseType.Linear)
             .UpdateType(UpdateType.TimeScaleIndependentUpdate)
             .Delay(1.5f)
             .OnComplete(EndTextScroll)); 
         

       for (int i = 0; i < starList.Length; i++)
        {
            starList[i].localScale = Vector3.zero;
             
        } 

        // Stars appear one after another: the first at 2.5 s, then every 0.3 s. Three stars land
        // at 2.5, 2.8 and 3.1 s.
        float delaydis = 2.5f;
        for (int i = 0; i < starList.Length; i++)
        {
           
            if (i >= levelStarGrade)
            {
                starList[i].localScale = new Vector3(0, 0, 0);
            }
            else
            {
                // A zero-length tween snaps the star to scale 2 just before the 0.1 s shrink to 1,
                // so each star pops in from double size.
                HOTween.To(starList[i], 0, new TweenParms().Prop("localScale", Vector3.one * 2).Delay(delaydis - 0.01f)
                  .UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear));
                HOTween.To(starList[i], 0.1f, new TweenParms().Prop("localScale", Vector3.one).Delay(delaydis)
                    .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    .Ease(EaseType.Linear).OnComplete(PlayStarEffect));

                delaydis += 0.3f;
            }
        }
       
        // Uses the delay that follows the last star: 3.4 s after three stars. When there is no
        // record, GetLevelStarGrade has already shrunk the badge to zero.
        if (newRecord)
        {
            HOTween.To(newHighScore.transform, 0, new TweenParms().Prop("localScale", Vector3.one * 2).Delay(delaydis - 0.01f)
                 .UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear));
            HOTween.To(newHighScore.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one)
               .Prop("localRotation", Vector3.zero).Delay(delaydis)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .Ease(EaseType.Linear).OnComplete(PlayHitWood));
        }

      isStart = true;
    }
	// Update is called once per frame
	void Update () {
        if (isStart)
        {
            // Distance is shown in metres: a tweened fraction of 0.5 with levelLength 1500 reads
            // "750 m".
            distanceText.Text = Main.ReturnMoneytxt((int)(nowdistance  * levelLength)) + " m";
            monstersKillText.Text = Main.ReturnMoneytxt(monsterKill);
            // Recomputes the cash formula from the animated values, so the counter ends on the
            // amount Show granted.
            totalCashText.Text = Main.ReturnMoneytxt((int)(nowdistance * Main.GetSingle().gameRunctrl.distancdMoney[Main.GetSingle().nowLevel]+ monsterKill * 20));
            totalScoreTextMesh.Text = score.ToString();
        } 
	}

	public void BeginAnimation()
	{
	} 
	/// <summary>
	/// Each branch sets timeScale back to 1, because Show left the game paused.
	/// </summary>
	void OnOk(tk2dButton evt)
    { 
		 EndTextScroll();
   		  
        if (evt == okButton)
        {
            isStart = false;
            // Advances to the next level. The clamp lets nowLevel equal TotalLevelCount, one past
            // the last index used in StartShow.
            Main.GetSingle().nowLevel++;
            Time.timeScale = 1; 
         
            if (Main.GetSingle().nowLevel >= Main.TotalLevelCount)
            {
                Main.GetSingle().nowLevel = Main.TotalLevelCount;
            }

            Application.LoadLevelAsync("map");
            Main.GetSingle().Save();
        }else if (evt == playAgain)
        {
            Time.timeScale = 1;
            SceneChange.ChangeScene(Application.loadedLevelName);
            Main.GetSingle().Save();
        }
        else if (evt == garageButton)
        {
            // Unlike the other two branches, this one leaves without calling Main's Save.
            Time.timeScale = 1;
            SceneChange.ChangeScene("carselect");
        }
    }
	
	/// <summary>
	/// Grades the leftover resources. endPersent is the remaining fuel plus positive boost time
	/// over fullFuel + fullBooster. With 100 + 0 capacity and 8 fuel left, it is 0.08, which gives
	/// two stars. The method also computes levelScore and updates the record flag.
	/// </summary>
	public int GetLevelStarGrade()
	{
        CarCtrl car = Main.GetSingle().gameRunctrl.car;
        
        float endPersent = 0;
        // A negative fuel reading counts as zero, so an overdrawn tank cannot lower the ratio.
        if (car.fuel < 0)
        {
            endPersent = 0;
        }
        else
        {
            endPersent = car.fuel;
        }

        if (car.boostTime > 0)
        {
            endPersent += car.boostTime;
        }

        endPersent /= car.fullFuel + car.fullBooster;
        
        if (endPersent > starleftPercent)
		{ 
            if (endPersent > starleftPercent * 2)
			{ 
				levelStarGrade = 3;
			}else
			{
				levelStarGrade = 2;
			}
        }
		else
		{
			levelStarGrade =1;
		}

        Debug.Log("Full Fuel " + car.fullFuel + " --> Full Booster : " + car.fullBooster+" --> time "+Time.time);
        Debug.Log("Left Fuel " + car.fuel + " --> Left Booster : " + car.boostTime+" --> time "+Time.time);
        Debug.Log("total Left Percent : " + endPersent + " --> Target Percet : " + starleftPercent+" --> time "+Time.time);

        // The score scales with how much is left: (1500 + 10 kills × 15 + 0) × 1.08 = 1782.
        Main.GetSingle().gameRunctrl.levelScore = (int)((levelLength+ Main.GetSingle().gameRunctrl.monsterKill * 15+Main.GetSingle().gameRunctrl.carEffectScore)* (1 + endPersent));

        // A strict "greater than" is needed to set a new record, so a tie keeps the badge hidden.
        if (Main.GetSingle().levelScores[Main.GetSingle().nowLevel] < Main.GetSingle().gameRunctrl.levelScore)
        {
            newRecord = true;
            Main.GetSingle().levelScores[Main.GetSingle().nowLevel] = Main.GetSingle().gameRunctrl.levelScore;
        }
        else
        {
            newHighScore.transform.localScale = Vector3.zero;
        }
        return levelStarGrade;

	}	
    void EndTextScroll()
    {
            Main.GetSingle().gameRunctrl.gameRunUi.StopTextScroll();
    }

    void PlayTextScroll()
    {  
            Main.GetSingle().gameRunctrl.gameRunUi.PlayTextScroll();
    }
    /// <summary>
    /// If the previous star's sound is still playing, it restarts with pitch raised by addPitch;
    /// otherwise pitch resets to startPitch. Stars in quick succession therefore play at 0.8, 1.0
    /// and 1.2. The pitch changes even when sound is off.
    /// </summary>
    void PlayStarEffect()
    { 
        if (starSound.isPlaying)
        {
            starSound.Stop();
            starSound.pitch+=addPitch;
        }
        else
        {
            starSound.pitch = startPitch;
        }
        
         if (Main.GetSingle().isSoundOn)
         {
             starSound.Play();
         } 
    }
    void PlayPageSound()
    { 
        Main.GetSingle().gameRunctrl.gameRunUi.PlayPageMenuEffect();
    }
    void PlayHitWood()
    {
        if (Main.GetSingle().isSoundOn)
        {
            hitWood.Play();
        }
    }
}

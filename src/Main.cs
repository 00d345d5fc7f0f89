/*
 * Keeps the game's shared state in one persistent singleton: money, current car and level,
 * per-level stars, unlocks and scores, and the sound and music switches. Awake registers the
 * instance, loads saved values through ES2 from story.txt and starGrade.txt, enables HOTween's
 * overwrite manager, adds a time manager as a child, and marks the object to survive scene loads.
 * Other scripts reach it through GetSingle and route all audio through its Play and Stop helpers,
 * which check the two switches first. AddMoney writes only money; Save writes all tracked values.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Text;

public class Main : MonoBehaviour
{

	public ShowFPS showfps;
	public int attack;
	public static Main _main;
	public int carid;
	public int nowLevel;
	public int championlevel;
		
	public CarData nowcarData;
	public MiniGameCtrl miniGame;
	public static string STORY = "story";
	public static string CHAMPIONSHIP = "championship";
	
	public static int TotalLevelCount = 10;

	public GameRunCtrl gameRunctrl;
	public TimeManagerCtrl timeManager;
	public CarSelectCtrl carselect;
	public GameStartUI gameStartUI;
	public MapCtrl mapCtrl;

	/// <summary>
	/// The first-run branch of Load replaces this with 4000.
	/// </summary>
	public int money = 5000;

	public bool isSoundOn = true;
	public bool isMusicOn = true;

	public string carname="GrayCar";
	public string mode="story";

	public bool resetStory = true;

	public int[] levelStarGrade;
	public bool[] levelUnlock;
	public int[] levelScores;

	void Awake()
	{
		_main = this;
		Load ();
		HOTween.EnableOverwriteManager (true);
		timeManager = TimeManagerCtrl.Init ();
		timeManager.gameObject.transform.parent = transform;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Inserts a comma every three digits from the right, stepping j by 4 to count the comma just
	/// added; 1234567 gives 1,234,567. Non-negative amounts are assumed.
	/// </summary>
	public static string ReturnMoneytxt(int amount)
	{
		string tmp= amount.ToString ();
		for (int j =3; j <tmp.Length; j=j+4) 
		{
			tmp=tmp.Insert (tmp.Length-j,",");	
		}
		return tmp;
	}

	/// <summary>
	/// Formats as minutes and seconds with hundredths; 125.5 gives mm=2, ss=5.5, "02:05.50".
	/// </summary>
	public static string ReturnTime(float seconds)
	{
		string tmp;
		int mm = (int)((seconds)/60.0f);
		float ss = seconds-mm*60;
		tmp =mm.ToString ("00")+":"+ss.ToString ("00.00");
		return tmp;
	}

	/// <summary>
	/// If no instance exists, the "Main" resource is instantiated; its Awake must set _main during
	/// Instantiate, or null is returned.
	/// </summary>
	public static Main GetSingle()
	{
		if (!_main)
		{
			Instantiate(Resources.Load("Main"));
		}

		return _main;
	}

	public void AddMoney(int amount)
	{
		money += amount;
		ES2.Save (money, "story.txt?tag=money");
	}

	public void Load()
	{
		// Only the attack tag is checked; it stands for all four story values, which are always
		// written together.
		if (ES2.Exists ("story.txt?tag=attack")) {
			attack=ES2.Load<int>("story.txt?tag=attack");
			money = ES2.Load<int>("story.txt?tag=money");
			carid = ES2.Load<int>("story.txt?tag=carid");
			nowLevel = ES2.Load<int>("story.txt?tag=nowlevel");
		} else {
			attack=0;
			nowLevel=0;
			carid=0;
			money = 4000;

			ES2.Save(attack, "story.txt?tag=attack");
			ES2.Save(money, "story.txt?tag=money");
			ES2.Save(carid, "story.txt?tag=carid");
			ES2.Save(nowLevel, "story.txt?tag=nowlevel");
		}

		LoadLevelStarGrade();

		// bool.Parse needs "True"/"False" text, as Save writes; both default to "true".
		isMusicOn=bool.Parse (PlayerPrefs.GetString ("music", "true"));
		isSoundOn=bool.Parse (PlayerPrefs.GetString ("sound", "true"));
	}

	public void LoadLevelStarGrade()
	{
		// Only the file's existence is checked, so each of the four tags must already be in it.
		if (ES2.Exists ("starGrade.txt")) {
			levelStarGrade=ES2.LoadArray<int>("starGrade.txt?tag=levelStarGrade");
			levelUnlock=ES2.LoadArray<bool>("starGrade.txt?tag=levelUnlock");
			levelScores=ES2.LoadArray<int>("starGrade.txt?tag=levelScores");
			resetStory=ES2.Load<bool>("starGrade.txt?tag=resetStory");
		} else {
			levelStarGrade = new int[TotalLevelCount];
			for (int i=0; i<levelStarGrade.Length; i++) {
				levelStarGrade [i] = 0;
			}
			levelUnlock = new bool[TotalLevelCount];
			for (int i=0; i<levelUnlock.Length; i++) {
				levelUnlock [i] = false;
			}
			// On a fresh save only the first of the ten levels is playable.
			levelUnlock [0] = true;
			levelScores = new int[TotalLevelCount];
			for (int i=0; i<levelScores.Length; i++) {
				levelScores [i] = 0;
			}
			ES2.Save(levelStarGrade, "starGrade.txt?tag=levelStarGrade");
			ES2.Save(levelUnlock, "starGrade.txt?tag=levelUnlock");
			ES2.Save(levelScores, "starGrade.txt?tag=levelScores");
			resetStory=true;
			ES2.Save(resetStory, "starGrade.txt?tag=resetStory");
		}
	}

	public void SaveLevelStarGrade()
	{
		ES2.Save(levelStarGrade, "starGrade.txt?tag=levelStarGrade");
		ES2.Save(levelUnlock, "starGrade.txt?tag=levelUnlock");
		ES2.Save(levelScores, "starGrade.txt?tag=levelScores");
	}

	public void Save()
	{
		ES2.Save(attack, "story.txt?tag=attack");
		ES2.Save(money, "story.txt?tag=money");
		ES2.Save(carid, "story.txt?tag=carid");
		ES2.Save(nowLevel, "story.txt?tag=nowlevel");
		// Written only once a car has been chosen.
		if(nowcarData!=null)
		ES2.Save(nowcarData.carName, "story.txt?tag=carname");

		PlayerPrefs.SetString ("music", isMusicOn.ToString ());
		PlayerPrefs.SetString ("sound", isSoundOn.ToString ());
		SaveLevelStarGrade ();
	}

	public  void PlaySoundEffect(string maudioid, float mpitch=1, float mvolume=1,float mdelay=0,float mstartime=0)
	{
		if(isSoundOn)	
		{
			AudioObject audio = AudioController.Play(maudioid, mvolume,mdelay,mstartime);
			// Play may return nothing, so the pitch is set only when an audio object comes back.
			if(audio)
			{
				audio.audio.pitch=mpitch;
			}
		}
	}

	public  void PlaySoundEffect2(string maudioid)
	{
		if(isSoundOn)	
		{
			AudioController.Play(maudioid);
		}
	}
	public  void StopSoundEffect(string maudioid)
	{
		if(isSoundOn)	
		{
			AudioController.Stop(maudioid);
		}
	}

	public  void PlayMyMusic(string mmusicid,float mvolume=1)
	{
		if(isMusicOn)	
		{
			AudioController.PlayMusic(mmusicid,mvolume);
		}
	}
}

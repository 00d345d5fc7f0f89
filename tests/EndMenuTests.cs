/*
 * Each test drives a scene the way a player would: taps, holds and waits through Host, with
 * ToLevel, Drive, Text, Run and Car coming from LevelTests. It then checks what the end-of-run
 * menus leave behind: money, ES2 save entries, Time.timeScale, menu text and the scene loaded
 * next. The two private helpers are the usual order of calls. The first reaches a championship
 * race. The second drives it to a win. Every test ends by requiring that the engine logged no
 * errors.
 */
using Example;
using UnityEngine;
using Xunit;
using static LevelTests;

public class EndMenuTests
{
	/// <summary>Championship unlocked, from the title through the map and the garage into level 1.</summary>
	static string ChampionshipLevel()
	{
		// The save returned here can be handed to ToLevel later, so a test can come back to a race
		// with the same progress. The unlock flag is written straight into the championship save
		// so that the championship button leads on.
		string save = Play.Start("gamestart");
		ES2.Save(true, "cp.txt?tag=unlock");
		Host.Wait(3);
		Host.Tap("playButton");
		Host.Wait(2);
		Host.Tap("championshipButton");
		Host.Wait(1);
		Host.Tap("level1");
		Host.Wait(2);
		Host.Tap("goButton");
		Host.Wait(2);
		Host.Tap("howToPlayOk");
		return save;
	}

	/// <summary>
	/// Holds accelerate and drives until the game state leaves run, then requires that the run
	/// ended in a win rather than a game over.
	/// </summary>
	static void ToFinish()
	{
		Host.Hold("accelerateButton");
		Drive(20, 20, () => Run.gameState != GameRunCtrl.run);
		Assert.Equal(GameRunCtrl.win, Run.gameState);
	}

	[Fact]
	public void StoryFinishSavesProgressAndTheWinMenuCountsUpThenLeadsOn()
	{
		string save = ToLevel();
		Host.Tap("howToPlayOk");
		ToFinish();
		Main main = Main.GetSingle();
		Assert.True(main.levelUnlock[1]);
		Assert.False(main.levelUnlock[2]);
		Assert.Equal(3, main.levelStarGrade[0]);
		// The best distance saved for the level is the finish distance clamped to 0..1.
		Assert.Equal(Mathf.Clamp01(Run.gameRunUi.distan), ES2.Load<float>("story.txt?tag=level1maxdistance"), 2);
		int money = main.money;
		// The money is still unchanged at 4.9 s. It is paid and the game is paused by 5.1 s, so
		// the win menu starts about 5 s after the finish.
		Host.Wait(4.9f);
		Assert.Equal(money, main.money);
		Host.Wait(0.2f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Run.end.position.y, Run.carCamera.tkcamera.transform.position.y, 2);
		float distan = Run.gameRunUi.distan;
		// The payout is 500 per unit of distance plus 20 per kill. For example, a distance of 1.0
		// with 3 kills pays 500 + 60 = 560.
		int cash = (int)(distan * 500 + Run.monsterKill * 20);
		Assert.Equal(money + cash, main.money);
		Host.Wait(4);
		Assert.Equal(money + cash, main.money);
		Assert.Equal(Main.ReturnMoneytxt(cash), Text("winCash"));
		// The shown distance is distan times 220, cut to whole metres: 1.0 gives "220 m".
		Assert.Equal((int)(distan * 220) + " m", Text("winDistance"));
		Assert.Equal(Run.monsterKill.ToString(), Text("winKills"));
		Assert.Equal(Run.levelScore.ToString(), Text("winScore"));
		// After 9 s every star and the high score badge have grown to full size.
		Assert.All(Run.gameRunUi.winmenu.starList, s => Assert.Equal(Vector3.one, s.localScale));
		Assert.Equal(Vector3.one, Run.gameRunUi.winmenu.newHighScore.transform.localScale);
		int score = Run.levelScore;

		Host.Tap("winOk");
		Host.Wait(0.1f);
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, main.nowLevel);
		// Tapping OK stores the level's score as the first entry of the saved scores.
		Assert.Equal(score, ES2.LoadArray<int>("starGrade.txt?tag=levelScores")[0]);

		// Each pair is a button and the scene it must load. On the first pass the map is open, so
		// the level is entered again from the save. "winPlayAgain" loads level2, so the second
		// pass finishes level2 without reloading.
		foreach (string[] way in new[] { new[] { "winPlayAgain", "level2" }, new[] { "winGarage", "carselect" } })
		{
			if (Application.loadedLevelName != "level2") ToLevel(save);
			ToFinish();
			Host.Wait(5.1f);
			Assert.Equal(0, Time.timeScale);
			Host.Tap(way[0]);
			Host.Wait(2);
			Assert.Equal(way[1], Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionshipFinishTypesTheTimeAndKeepsTheRecord()
	{
		ChampionshipLevel();
		Assert.Equal("00:00.00s", Text("championtimetxt"));
		ToFinish();
		float time = Run.gameRunUi.championtime;
		Assert.InRange(time, 10f, 11f);
		Assert.Equal(Main.ReturnTime(time), Text("championtimetxt"));
		RaceComplete race = Run.gameRunUi.racecompletemenu;
		// The race menu has not begun at 2.9 s and has paused the game by 3.1 s.
		Host.Wait(2.9f);
		Assert.False(race.hasBeginShow);
		Host.Wait(0.2f);
		Assert.Equal(0, Time.timeScale);
		Host.Wait(1);
		Assert.True(race.keyboardSound.isPlaying);
		string text = "Old Record:not set\nNew Time:" + Main.ReturnTime(time);
		// A wait of 0.3 s per character lets the whole text be typed out. Here "Old Record:not
		// set\nNew Time:" is followed by the formatted time.
		Host.Wait(text.Length * 0.3f);
		Assert.Equal(text, Text("raceInfo"));
		Assert.Equal(Vector3.one, race.newrecord.localScale);
		// With no earlier record, the finish time itself is saved as the record.
		Assert.Equal(time, ES2.Load<float>("cp.txt?tag=cptime0"));

		Host.Tap("raceRetry");
		Host.Wait(2);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		ToFinish();
		// The 3.6 s wait is past the roughly 3 s it takes the race menu to appear.
		Host.Wait(3.6f);
		Host.Tap("raceBack");
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StoryRunEndShowsTheAttackMenuPaysAndLeads()
	{
		string save = ToLevel();
		Host.Tap("howToPlayOk");
		Host.Hold("accelerateButton");
		Drive(3, 20);
		Drive(5.7f, 0);
		Assert.Equal(0, Time.timeScale);
		Main main = Main.GetSingle();
		float distan = Run.gameRunUi.distan;
		int cash = (int)(distan * 500 + Run.monsterKill * 20);
		// The save starts the player with 4000, so after the run the money is 4000 plus the
		// payout.
		Assert.Equal(4000 + cash, main.money);
		Assert.Equal((int)(distan * 220) + " m", Text("attackDistance"));
		Assert.Equal(Run.monsterKill.ToString(), Text("attackKills"));
		Assert.Equal(Main.ReturnMoneytxt(cash), Text("attackCash"));
		Assert.Equal(distan, ES2.Load<float>("story.txt?tag=level1maxdistance"));

		Host.Tap("attackRetry");
		Host.Wait(2);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Retrying keeps the best distance from the run before.
		Assert.Equal(distan, Run.maxdistan);
		// This time the car rolls back behind the start and stalls: 0 m, and only the kills pay.
		Host.Hold("accelerateButton");
		// A push backwards leaves the car behind the start line.
		Car.rigidbody2D.velocity = new Vector2(-20, 0);
		Drive(0.5f);
		Drive(5.2f, 0);
		// A negative distance shows as 0 m, so only the kills pay: 20 each.
		Assert.Equal(new[] { "0 m", (Run.monsterKill * 20).ToString() }, new[] { Text("attackDistance"), Text("attackCash") });
		Assert.Equal(4000 + cash + Run.monsterKill * 20, main.money);
		Host.Tap("attackGarage");
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionshipRunEndTypesTheLoseMenuWithSound()
	{
		ChampionshipLevel();
		LoseMenu lose = Run.gameRunUi.losemenu;
		Host.Hold("accelerateButton");
		// With accelerate held, the championship run is over by 2.6 s. The lose menu has started
		// 3.1 s later.
		Host.Wait(2.6f);
		Assert.Equal(GameRunCtrl.gameover, Run.gameState);
		Host.Wait(3.1f);
		Assert.True(lose.hasBeginShow);
		Assert.Equal(0, Time.timeScale);
		Host.Wait(1);
		Assert.True(lose.keyboardSound.isPlaying);
		// 29 characters, so the wait is 8.7 s. After that the typing sound has stopped.
		string text = "Race lost!\nTry another setup.";
		Host.Wait(text.Length * 0.3f);
		Assert.Equal(text, Text("loseInfo"));
		Assert.False(lose.keyboardSound.isPlaying);

		Host.Tap("loseRetry");
		Host.Wait(2);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// With sound off, the lose menu types its text without ever playing the keyboard sound.
		Main.GetSingle().isSoundOn = false;
		Host.Hold("accelerateButton");
		Host.Wait(6.7f);
		Assert.Equal(0, Run.gameRunUi.losemenu.keyboardSound.playCount);
		Host.Tap("loseBack");
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StarGradeEdgesAndRaceRecordRules()
	{
		Play.Start("level1");
		Host.Wait(0.5f);
		CarCtrl car = Car;
		WinMenu win = Run.gameRunUi.winmenu;
		Run.monsterKill = 2;
		Run.carEffectScore = 60;
		car.fullFuel = 80;
		car.fullBooster = 20;
		// Each case is fuel left, boost time left and expected stars. Full fuel plus full boost is
		// 100. The edges are: exactly 5 left gives 1 star, just over 5 gives 2, exactly 10 gives
		// 2, just over 10 gives 3. A negative boost counts as zero.
		float[][] cases = { new[] { 5f, 0, 1 }, new[] { 4f, 1.01f, 2 }, new[] { 10f, -1, 2 }, new[] { 8f, 2.01f, 3 } };
		foreach (float[] c in cases)
		{
			car.fuel = c[0];
			car.boostTime = c[1];
			Assert.Equal((int)c[2], win.GetLevelStarGrade());
			// The share left over of the 100 full: for {10, -1} it is (10 + 0) / 100 = 0.1.
			float left = (c[0] + Mathf.Max(0, c[1])) / 100;
			// The base is 1500 + 15 per kill + the effect score: 1500 + 30 + 60 = 1590. It is
			// raised by the share left, so {10, -1} gives (int)(1590 * 1.1) = 1749.
			Assert.Equal((int)((1500 + 2 * 15 + 60) * (1 + left)), Run.levelScore);
			Assert.Equal(Run.levelScore, Main.GetSingle().levelScores[0]);
		}
		car.fuel = 0;
		car.boostTime = 0;
		// With nothing left the score is 1590, below the best of 1749 from the cases above. The
		// badge stays hidden and the stored score is kept.
		win.GetLevelStarGrade();
		Assert.Equal(Vector3.zero, win.newHighScore.transform.localScale);
		Assert.Equal(1749, Main.GetSingle().levelScores[0]);

		RaceComplete race = Run.gameRunUi.racecompletemenu;
		ES2.Save(30f, "cp.txt?tag=cptime0");
		Run.gameRunUi.championtime = 40;
		// A 40 s run against a 30 s record leaves the record at 30 and keeps the new-record mark
		// hidden.
		race.Show();
		Host.Wait(12);
		Assert.Equal("Old Record:00:30.00\nNew Time:00:40.00", Text("raceInfo"));
		Assert.Equal(30f, ES2.Load<float>("cp.txt?tag=cptime0"));
		Assert.Equal(Vector3.zero, race.newrecord.localScale);
		// A faster time is saved as the record as soon as Show runs, without waiting for the text.
		Run.gameRunUi.championtime = 20;
		race.Show();
		Assert.Equal(20f, ES2.Load<float>("cp.txt?tag=cptime0"));
		Assert.Empty(Engine.errors);
	}
}

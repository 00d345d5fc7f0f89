/*
 * Checks the title scene: first-run save creation and reload, the timed intro, the play button's
 * turn into the story and championship buttons, the options menu, the prompt for a finished story,
 * the championship unlock, a debug reset and two text formats. Tests pass the folder from
 * Play.Start into later starts, so settings and progress survive a restart. Restart writes sound,
 * music and nowLevel through Main.Save before starting again on that folder. Most checks rely on
 * fixed waits: about 2.5 s for the intro to enable playButton, and 0.6 s for a menu to scale in or
 * out.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Finds the named object and returns its component of type T.
	/// </summary>
	static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

	/// <summary>Saves settings and progress, then starts the title again on the same folder.</summary>
	static void Restart(string save, bool sound = true, bool music = true, int level = 0)
	{
		Main main = Main.GetSingle();
		main.isSoundOn = sound;
		main.isMusicOn = music;
		// A nowLevel equal to TotalLevelCount is how these tests mark the story as finished.
		main.nowLevel = level;
		main.Save();
		Play.Start("gamestart", save);
	}

	[Fact]
	public void StartMakesAFreshSaveAndReadsItBack()
	{
		string save = Play.Start("gamestart");
		Main main = Main.GetSingle();
		// A new folder starts with 4000 money, nothing bought and only level 1 unlocked, and
		// story.txt and starGrade.txt are written at once.
		Assert.Equal(4000, main.money);
		Assert.Equal(0, main.attack);
		Assert.Equal(0, main.carid);
		Assert.Equal(0, main.nowLevel);
		Assert.Equal(new[] { true, false, false, false, false, false, false, false, false, false }, main.levelUnlock);
		Assert.True(File.Exists(Path.Combine(save, "story.txt")));
		Assert.True(File.Exists(Path.Combine(save, "starGrade.txt")));

		// Values changed and saved here come back after a restart on the same folder.
		main.money = 1234;
		main.levelUnlock[1] = true;
		main.levelStarGrade[0] = 2;
		main.levelScores[0] = 77;
		main.Save();
		Play.Start("gamestart", save);
		main = Main.GetSingle();
		Assert.Equal(1234, main.money);
		Assert.True(main.levelUnlock[1]);
		Assert.Equal(2, main.levelStarGrade[0]);
		Assert.Equal(77, main.levelScores[0]);

		TimeManagerCtrl manager = main.timeManager;
		Host.Tap("playButton");
		Host.Wait(2);
		Host.Tap("storyButton");
		Host.Wait(1);
		Assert.Equal("map", Application.loadedLevelName);
		// The Main object and its time manager from the title are still the live ones on the map.
		Assert.True(main == Main.GetSingle());
		Assert.True(manager);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void IntroShowsTheLogoGrowsTintsShakesAndThenEnablesPlay()
	{
		string save = Play.Start("gamestart");
		TiledSpriteAnimation intro = Get<TiledSpriteAnimation>("Intro");
		Vector3 stood = intro.transform.localPosition;
		Color[] tints = { intro.bloodySprite[0].color, intro.bloodySprite[1].color };
		// At 0.6 s the logo is shown, its sound has played once and play is still off. Music has
		// not started at 1.9 s but is on by 2.5 s, when play is enabled.
		Host.Wait(0.6f);
		Assert.True(intro.logoName.activeSelf);
		Assert.False(intro.playButton.enabled);
		Assert.Equal(1, intro.logoShow.playCount);
		Host.Wait(1.3f);
		Assert.Null(AudioController.CurrentMusic);
		Host.Wait(0.6f);
		Assert.Equal("music", AudioController.CurrentMusic);
		Assert.True(intro.playButton.enabled);
		// By 2.5 s the intro has come to rest: the tiled sprite is at dimensionsLimit, the tints
		// and position are back where they started, the scratch is at the second scratch position,
		// and the splat and hurt sounds have each played once.
		Assert.Equal(intro.dimensionsLimit, intro.tiledSprite.dimensions);
		Assert.Equal(tints[0], intro.bloodySprite[0].color);
		Assert.Equal(tints[1], intro.bloodySprite[1].color);
		Assert.Equal(stood, intro.transform.localPosition);
		Assert.Equal(intro.scratchPositions[1].transform.localPosition, intro.zombieScratch.transform.localPosition);
		Assert.Equal(1, intro.splat.playCount);
		Assert.Equal(1, intro.hurt.playCount);

		// With sound and music saved as off, the intro still enables play but plays none of its
		// sounds and no music.
		Restart(save, sound: false, music: false);
		intro = Get<TiledSpriteAnimation>("Intro");
		Host.Wait(3);
		Assert.True(intro.playButton.enabled);
		Assert.Equal(0, intro.logoShow.playCount + intro.splat.playCount + intro.hurt.playCount);
		Assert.Null(AudioController.CurrentMusic);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PlayTurnsInTheModesWhichFoldBackAndEscapeQuits()
	{
		Play.Start("gamestart");
		Host.Wait(2.5f);
		GameStartUI ui = Get<GameStartUI>("GameStartUI");
		// Tapping play disables it and enables both mode buttons, which reach identity rotation by
		// 2 s. By 4.5 s they have folded back to 90 degrees about x, and play is enabled again.
		Host.Tap("playButton");
		Assert.False(ui.playButton.enabled);
		Assert.True(ui.storyButton.enabled && ui.championshipButton.enabled);
		Host.Wait(2);
		Assert.Equal(Quaternion.identity, ui.storyButton.transform.localRotation);
		Assert.Equal(Quaternion.identity, ui.championshipButton.transform.localRotation);
		Host.Wait(2.5f);
		Assert.True(ui.playButton.enabled);
		Assert.False(ui.storyButton.enabled || ui.championshipButton.enabled);
		Assert.Equal(Quaternion.Euler(90, 0, 0), ui.storyButton.transform.localRotation);
		Assert.False(Application.isQuitting);
		// Escape on the title asks the application to quit.
		Host.Key("Escape");
		Assert.True(Application.isQuitting);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OptionsToggleSoundAndMusicAndKeepThem()
	{
		string save = Play.Start("gamestart");
		Host.Wait(2.5f);
		OptionMenu option = Get<OptionMenu>("OptionMenu");
		// The option button scales the menu in over 0.6 s. Each toggle flips the Main flag and the
		// on/off icons at once, turning music off stops the track, and a second tap of the option
		// button scales the menu back to zero.
		Host.Tap("optionButton");
		Host.Wait(0.6f);
		Assert.Equal(Vector3.one, option.soundButton.transform.localScale);
		Host.Tap("soundButton");
		Assert.False(Main.GetSingle().isSoundOn);
		Assert.True(option.soundOff.activeSelf);
		Assert.False(option.soundOn.activeSelf);
		Host.Tap("musicButton");
		Assert.False(Main.GetSingle().isMusicOn);
		Assert.Null(AudioController.CurrentMusic);
		Host.Tap("optionButton");
		Host.Wait(0.6f);
		Assert.Equal(Vector3.zero, option.musicButton.transform.localScale);

		// After a restart both flags read back as off, and turning music on starts the music track
		// right away.
		Play.Start("gamestart", save);
		Assert.False(Main.GetSingle().isSoundOn);
		Assert.False(Main.GetSingle().isMusicOn);
		Host.Wait(2.5f);
		Host.Tap("optionButton");
		Host.Wait(0.6f);
		Host.Tap("musicButton");
		Assert.Equal("music", AudioController.CurrentMusic);
		Assert.True(Main.GetSingle().isMusicOn);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FinishedStoryAsksToResetFirst()
	{
		string save = Play.Start("gamestart");
		// Saves nowLevel as TotalLevelCount, restarts on the same folder, then taps play and
		// story.
		void FinishAndTapStory()
		{
			Restart(save, level: Main.TotalLevelCount);
			Host.Wait(2.5f);
			Host.Tap("playButton");
			Host.Tap("storyButton");
			Host.Wait(0.6f);
		}
		// The money of 10 is saved by Restart. After Yes, the reset puts money back to 4000,
		// nowLevel to 0 and the unlocks to their first-run values, and story.txt holds the new
		// money.
		Main.GetSingle().money = 10;
		FinishAndTapStory();
		Assert.Equal("gamestart", Application.loadedLevelName);
		// Instead of loading the map, story shows ResetStoryMenu at full scale.
		Assert.Equal(Vector3.one, Host.Find("ResetStoryMenu").transform.localScale);
		Host.Tap("yesButton");
		Main main = Main.GetSingle();
		Assert.Equal(4000, main.money);
		Assert.Equal(0, main.nowLevel);
		Assert.Equal(new[] { true, false, false, false, false, false, false, false, false, false }, main.levelUnlock);
		Assert.Equal(4000, ES2.Load<int>("story.txt?tag=money"));

		// The wiped save asks again; No is kept, so from then on story opens the map, after a
		// restart too.
		FinishAndTapStory();
		Host.Tap("noButton");
		Assert.False(Main.GetSingle().resetStory);
		Host.Tap("storyButton");
		Host.Wait(0.5f);
		Assert.Equal("map", Application.loadedLevelName);
		// The map opens with mode set to STORY.
		Assert.Equal(Main.STORY, Main.GetSingle().mode);
		FinishAndTapStory();
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionshipOpensOnceTheFinishedStoryUnlocksIt()
	{
		string save = Play.Start("gamestart");
		Host.Wait(2.5f);
		// Before the story is finished, the championship button does not load the map, and suo is
		// left at a non-zero scale.
		Host.Tap("playButton");
		Host.Tap("championshipButton");
		Host.Wait(0.5f);
		Assert.Equal("gamestart", Application.loadedLevelName);
		Assert.NotEqual(Vector3.zero, Get<GameStartUI>("GameStartUI").suo.transform.localScale);

		// A finished story writes the unlock flag to cp.txt and shows ChampionShipInfo at full
		// scale, which okButton scales back to zero.
		Restart(save, level: Main.TotalLevelCount);
		Host.Wait(0.6f);
		Assert.True(ES2.Load<bool>("cp.txt?tag=unlock"));
		Assert.Equal(Vector3.one, Host.Find("ChampionShipInfo").transform.localScale);
		Host.Tap("okButton");
		Host.Wait(0.6f);
		Assert.Equal(Vector3.zero, Host.Find("ChampionShipInfo").transform.localScale);

		// On the next start the notice stays closed at y 30 and suo is at zero scale, and
		// championship opens the map in CHAMPIONSHIP mode.
		Play.Start("gamestart", save);
		Assert.Equal(Vector3.zero, Get<GameStartUI>("GameStartUI").suo.transform.localScale);
		Assert.Equal(30, Host.Find("ChampionShipInfo").transform.position.y);
		Host.Wait(2.5f);
		Host.Tap("playButton");
		Host.Tap("championshipButton");
		Host.Wait(0.5f);
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Equal(Main.CHAMPIONSHIP, Main.GetSingle().mode);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DebugResetDeletesTheChampionshipSave()
	{
		string save = Play.Start("gamestart");
		ES2.Save(true, "cp.txt?tag=unlock");
		// The debug GUI button with this label deletes cp.txt from the save folder, so its unlock
		// tag no longer exists.
		Host.Gui("Reset Game  Easy Save Data");
		Assert.False(File.Exists(Path.Combine(save, "cp.txt")));
		Assert.False(ES2.Exists("cp.txt?tag=unlock"));
	}

	[Fact]
	public void MoneyAndTimeFormats()
	{
		// ReturnMoneytxt groups thousands with commas, and ReturnTime gives minutes and seconds
		// with two decimals, so 75.5 s reads 01:15.50.
		Assert.Equal("999", Main.ReturnMoneytxt(999));
		Assert.Equal("1,000", Main.ReturnMoneytxt(1000));
		Assert.Equal("1,234,567", Main.ReturnMoneytxt(1234567));
		Assert.Equal("01:15.50", Main.ReturnTime(75.5f));
	}
}

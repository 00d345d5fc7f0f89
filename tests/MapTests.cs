/*
 * Drives the level-select map through the host by starting scenes, tapping named objects and
 * waiting simulated time, then checks the map rows, the scene-change overlay and the cut scenes.
 * Play.Start returns the save folder, and passing it to a later Start reopens the same progress.
 * Line and Stars look up the current map's rows on every call, so they follow each scene reload.
 * Every test ends by checking that Engine.errors is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Row i of whichever map is loaded now, looked up again on each call.
	/// </summary>
	static LineData Line(int i) { return Main.GetSingle().mapCtrl.levels[i]; }
	/// <summary>
	/// The spriteId of each star on row i, in order, so a whole row's stars compare as one array.
	/// </summary>
	static int[] Stars(int i) { return Line(i).star.Select(s => s.spriteId).ToArray(); }

	[Fact]
	public void StoryMapShowsGradesAndHidesLockedLevels()
	{
		Play.Start("map");
		// On a fresh save, the first row shows spriteId 22 on all three stars and a score of 0,
		// while the second row is hidden and untappable and Host.Find gives null for it.
		Assert.Equal(new[] { 22, 22, 22 }, Stars(0));
		Assert.Equal("Score\n0", Line(0).scoreText.Text);
		Assert.False(Line(1).gameObject.activeSelf);
		Assert.False(Line(1).button.enabled);
		Assert.Null(Host.Find("level2"));

		// A finished first level saves its grade, score and the next unlock.
		Main main = Main.GetSingle();
		main.levelStarGrade[0] = 2;
		main.levelScores[0] = 150;
		main.levelUnlock[1] = true;
		main.SaveLevelStarGrade();
		// Going through the menu, play and story buttons loads the map again, so the rows are
		// rebuilt with the new grade, score and unlock; the waits let each title step finish.
		Host.Tap("menuButton");
		Host.Wait(3);
		Host.Tap("playButton");
		Host.Wait(2);
		Host.Tap("storyButton");
		Host.Wait(1);
		Assert.Equal("map", Application.loadedLevelName);
		// With grade 2, the first two stars read 23 and the third keeps 22.
		Assert.Equal(new[] { 23, 23, 22 }, Stars(0));
		Assert.Equal("Score\n150", Line(0).scoreText.Text);
		// The unlock shows row 1 with no grade yet, while row 2 stays hidden.
		Assert.True(Line(1).gameObject.activeSelf);
		Assert.Equal(new[] { 22, 22, 22 }, Stars(1));
		Assert.False(Line(2).gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionshipMapOpensEveryLevelWithBestTimes()
	{
		string save = Play.NewSave();
		Play.Start("gamestart", save);
		// The championship file is written through ES2 after the title has started, and the map
		// reads it when it opens; tag cptime1 belongs to row index 1.
		ES2.Save(true, "cp.txt?tag=unlock");
		ES2.Save(75.5f, "cp.txt?tag=cptime1");
		Host.Wait(3);
		Host.Tap("playButton");
		Host.Wait(2);
		Host.Tap("championshipButton");
		Host.Wait(1);
		Assert.Equal("map", Application.loadedLevelName);
		// In championship mode every row is shown whatever the story unlocks, and all stars are
		// hidden. The score text carries the best time through ReturnTime, so 75.5 s reads
		// 01:15.50 followed by an s.
		for (int i = 0; i < Main.TotalLevelCount; i++)
		{
			Assert.True(Line(i).gameObject.activeInHierarchy);
			Assert.All(Line(i).star, s => Assert.False(s.gameObject.activeSelf));
			Assert.Equal(i == 1 ? "You Time:\n01:15.50s" : "You Time:\nNO RECORD", Line(i).scoreText.Text);
		}

		// Tapping the second row sets championlevel to 1 but leaves nowLevel at 0, and the garage
		// loads two seconds later.
		Host.Tap("level2");
		Assert.Equal(1, Main.GetSingle().championlevel);
		Assert.Equal(0, Main.GetSingle().nowLevel);
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PickingALevelGoesToTheGarageAndMenuGoesHome()
	{
		// Unlocks level 2 and saves it, then reopens the map on the same folder so that row 1 can
		// be tapped.
		string save = Play.Start("map");
		Main.GetSingle().levelUnlock[1] = true;
		Main.GetSingle().SaveLevelStarGrade();
		Play.Start("map", save);
		// A pick stores the level index, disables every row's button and raises
		// SceneChange.inLoading.
		Host.Tap("level2");
		Assert.Equal(1, Main.GetSingle().nowLevel);
		Assert.All(Main.GetSingle().mapCtrl.levels, l => Assert.False(l.button.enabled));
		Assert.True(SceneChange.inLoading);
		// Escape during the load is ignored: the map stays, the garage still arrives, and
		// inLoading clears once it does.
		Host.Key("Escape");
		Assert.Equal("map", Application.loadedLevelName);
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.False(SceneChange.inLoading);

		// On an idle map, both the menu button and Escape return to the title at once, with no
		// wait.
		Play.Start("map", save);
		Host.Tap("menuButton");
		Assert.Equal("gamestart", Application.loadedLevelName);
		Play.Start("map", save);
		Host.Key("Escape");
		Assert.Equal("gamestart", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Records each SaveAllData call with the scene loaded at that moment and whether the overlay
	/// had a loading operation yet. The method is private, so it is reached only by name.
	/// </summary>
	class SaveTarget : MonoBehaviour
	{
		/// <summary>
		/// Static, so the records outlive the object; it is cleared before use.
		/// </summary>
		public static List<string> calls = new List<string>();
		void SaveAllData() { calls.Add(Application.loadedLevelName + (SceneChange.sceneChangeControl.loadingProcess == null ? " before load" : " after load")); }
	}

	[Fact]
	public void LoadingOverlayFollowsTheLoadAndRemovesItself()
	{
		Play.Start("map");
		Host.Tap("level1");
		SceneChange sc = SceneChange.sceneChangeControl;
		tk2dSlicedSprite back = sc.GetComponent<tk2dSlicedSprite>();
		HashSet<int> states = new HashSet<int>(), widths = new HashSet<int>();
		bool survived = false;
		float faded = 1;
		// Steps one frame at a time for at most 300 frames while the overlay exists; a destroyed
		// Unity object tests false, which ends the loop.
		for (int frame = 0; sc && frame < 300; frame++)
		{
			Assert.True(SceneChange.inLoading);
			states.Add(sc.pointsState);
			Assert.Equal(sc.pointsState, sc.points.Count(p => p.gameObject.activeSelf));
			if (sc.loadingProcess != null)
			{
				// While a load runs, the bar is 200 wide plus 200 times processPercent, so 0.5
				// gives 300 and a finished load 400; its height stays 20.
				Assert.Equal((int)(200 + 200 * sc.processPercent), (int)sc.loadingTileSprite.dimensions.x);
				Assert.Equal(20, sc.loadingTileSprite.dimensions.y);
				widths.Add((int)sc.loadingTileSprite.dimensions.x);
			}
			survived |= Application.loadedLevelName == "carselect";
			// Once the end colour is set, the load must be past 0.99, and the backdrop alpha is
			// sampled here to show that it fades below 0.2.
			if (sc.hasEndColor)
			{
				Assert.True(sc.processPercent > 0.99f);
				faded = back.color.a;
			}
			Host.Wait(Engine.FrameTime);
		}
		// The overlay has destroyed itself, the dots went through every state from 0 to 3, the bar
		// was seen partway and at full width, and no changepage clone is left.
		Assert.False(sc);
		Assert.False(SceneChange.inLoading);
		Assert.True(survived);
		Assert.Equal(new[] { 0, 1, 2, 3 }, states.OrderBy(s => s));
		Assert.Contains(widths, w => w > 200 && w < 400);
		Assert.Contains(400, widths);
		Assert.True(faded < 0.2f);
		Assert.Null(GameObject.Find("changepage(Clone)"));

		// ChangeSceneWithFun is handed the method name and target. No call has come by 0.4 s,
		// level1 is loaded by 0.9 s, and the single recorded call ran while the garage was still
		// loaded, before any load began.
		SaveTarget.calls.Clear();
		SceneChange.ChangeSceneWithFun("level1", "SaveAllData", new GameObject("garage").AddComponent<SaveTarget>().gameObject);
		Host.Wait(0.4f);
		Assert.Empty(SaveTarget.calls);
		Host.Wait(0.5f);
		Assert.Equal("level1", Application.loadedLevelName);
		// The engine sound has not played when level1 appears, and it is playing a second later,
		// once inLoading has cleared.
		CarCtrl car = Main.GetSingle().gameRunctrl.car;
		Assert.Equal(0, car.motoaudio.playCount);
		Host.Wait(1);
		Assert.Equal(new[] { "carselect before load" }, SaveTarget.calls);
		Assert.True(car.motoaudio.isPlaying);
		Assert.False(SceneChange.inLoading);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CutScenesRunInTurn()
	{
		// The intro movie goes through Handheld before mapmovie loads. At 4.3 s the mask and the
		// shake sound are on and the hole is below 0; by 4.5 s both are off and the hole sits at y
		// 0.
		Play.Start("movie");
		Assert.Equal("movie.mp4", Handheld.lastMovie);
		Host.Wait(0.2f);
		Assert.Equal("mapmovie", Application.loadedLevelName);
		ManMovie movie = Object.FindObjectOfType<ManMovie>();
		Host.Wait(4.3f);
		Assert.True(movie.mask);
		Assert.True(AudioController.IsPlaying("shake"));
		Assert.True(movie.hole.transform.position.y < 0);
		Host.Wait(0.2f);
		Assert.False(movie.mask);
		Assert.False(AudioController.IsPlaying("shake"));
		Assert.Equal(0, movie.hole.transform.position.y, 3);
		Host.Wait(3);
		// By then each item in list sits on its matching point within 0.001.
		for (int i = 0; i < movie.list.Length; i++) Assert.True(Vector3.Distance(movie.points[i].position, movie.list[i].transform.position) < 0.001f);
		Assert.Contains("fly", AudioController.Played);
		Assert.Contains("showmagic", AudioController.Played);
		Host.Wait(1);
		Assert.Equal(1, movie.magiclight.color.a);
		Host.Wait(2);
		Assert.Equal("map", Application.loadedLevelName);

		// missioncomplete keeps the music and plays the seal, and two okButton taps lead to the
		// end scene. From its arrival, that scene plays shake, showmonstor and end in order, stops
		// shake 0.2 s later, and returns to the title between 7.9 and 8.1 s in.
		Play.Start("missioncomplete");
		Assert.Equal("music", AudioController.CurrentMusic);
		Assert.Contains("showseal", AudioController.Played);
		Host.Tap("okButton");
		Host.Tap("okButton");
		while (Application.loadedLevelName != "end") Host.Wait(Engine.FrameTime);
		Host.Wait(4.9f);
		Assert.Null(GameObject.Find("changepage(Clone)"));
		Assert.Equal(new[] { "shake", "showmonstor", "end" }, AudioController.Played.Skip(AudioController.Played.IndexOf("shake")));
		Assert.True(AudioController.IsPlaying("shake"));
		Host.Wait(0.2f);
		Assert.False(AudioController.IsPlaying("shake"));
		Host.Wait(2.8f);
		Assert.Equal("end", Application.loadedLevelName);
		Host.Wait(0.2f);
		Assert.Equal("gamestart", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DotStatesAndNegativeGradeRules()
	{
		Play.Start("map");
		SceneChange sc = ((GameObject)Object.Instantiate(Resources.Load("changepage"))).GetComponent<SceneChange>();
		// SetPointState(0) hides all dots; SetPointState(7) leaves pointsState at 3 with only the
		// third dot shown.
		sc.SetPointState(0);
		Assert.All(sc.points, p => Assert.False(p.gameObject.activeSelf));
		sc.SetPointState(7);
		Assert.Equal(3, sc.pointsState);
		Assert.Equal(new[] { false, false, true }, sc.points.Select(p => p.gameObject.activeSelf));

		// UnlockScene with -1 hides row 0 and disables its button, even though level 1 is unlocked
		// on a fresh save.
		Line(0).UnlockScene(-1);
		Assert.False(Line(0).gameObject.activeSelf);
		Assert.False(Line(0).button.enabled);
		Assert.Null(Host.Find("level1"));
		Assert.Empty(Engine.errors);
	}
}

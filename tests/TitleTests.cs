using System.IO;
using Example;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartMakesAFreshSaveAndReadsItBack()
	{
		string save = Play.Start("gamestart");
		Main main = Main.GetSingle();
		Assert.Equal(4000, main.money);
		Assert.Equal(0, main.attack);
		Assert.Equal(0, main.carid);
		Assert.Equal(0, main.nowLevel);
		Assert.Equal(new[] { true, false, false, false, false, false, false, false, false, false }, main.levelUnlock);
		Assert.True(File.Exists(Path.Combine(save, "story.txt")));
		Assert.True(File.Exists(Path.Combine(save, "starGrade.txt")));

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
		Assert.True(main == Main.GetSingle());
		Assert.True(manager);
		Assert.Empty(Engine.errors);
	}
}

// The title scene, "gamestart".
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Title()
		{
			Kit.MainCamera();
			Transform ui = Kit.Obj("TitleUI").transform;
			Kit.Obj("EasySaveDataReset", ui).AddComponent<EasySaveDataResetControl>();

			GameStartUI start = Kit.Obj("GameStartUI", ui).AddComponent<GameStartUI>();
			start.playButton = Kit.Button("playButton", ui, 0, -2);
			// Play gets the same edge-on turn as the other two buttons but stays enabled.
			start.playButton.transform.localRotation = Quaternion.Euler(90, 0, 0);
			start.storyButton = Kit.Button("storyButton", ui, -2, -2);
			start.championshipButton = Kit.Button("championshipButton", ui, 2, -2);
			foreach (tk2dButton b in new[] { start.storyButton, start.championshipButton })
			{
				// Folded away edge-on, out of reach until Play turns them in.
				b.transform.localRotation = Quaternion.Euler(90, 0, 0);
				b.enabled = false;
			}
			// The lock is a child of the championship button, so it turns along with it.
			start.suo = Kit.Obj("lock", start.championshipButton.transform).AddComponent<tk2dSprite>();
			start.optionButton = Kit.Button("optionButton", ui, -6, -4);
			start.shopButton = Kit.Button("shopButton", ui, 6, -4);

			// The option menu hangs under its button, and each sound and music button holds its
			// own on and off objects.
			OptionMenu option = Kit.Obj("OptionMenu", start.optionButton.transform).AddComponent<OptionMenu>();
			option.soundButton = Kit.Button("soundButton", option.transform, 0, 2);
			option.musicButton = Kit.Button("musicButton", option.transform, 0, 4);
			option.soundOn = Kit.Obj("soundOn", option.soundButton.transform);
			option.soundOff = Kit.Obj("soundOff", option.soundButton.transform);
			option.musicOn = Kit.Obj("musicOn", option.musicButton.transform);
			option.musicOff = Kit.Obj("musicOff", option.musicButton.transform);
			start.optionmenu = option;

			// Its second number is 30, and zero scale keeps it invisible until something scales it
			// up.
			ResetStoryMenu reset = Kit.Obj("ResetStoryMenu", ui, 0, 30).AddComponent<ResetStoryMenu>();
			reset.yseButton = Kit.Button("yesButton", reset.transform, -1);
			reset.noButton = Kit.Button("noButton", reset.transform, 1);
			reset.transform.localScale = Vector3.zero;
			start.resetmenu = reset;
			Kit.Fill(start);

			// The info menu also has 30 as its second number, but it keeps its scale and is not
			// handed to GameStartUI.
			ChampionShipinfomenu info = Kit.Obj("ChampionShipInfo", ui, 0, 30).AddComponent<ChampionShipinfomenu>();
			info.okButton = Kit.Button("okButton", info.transform);

			TiledSpriteAnimation intro = Kit.Obj("Intro", ui).AddComponent<TiledSpriteAnimation>();
			// The intro gets the same play button as GameStartUI.
			intro.playButton = start.playButton;
			intro.playOnWake = true;
			intro.m_time = 0.5f;
			intro.tiledSprite = Kit.Obj("tiledSprite", intro.transform).AddComponent<tk2dTiledSprite>();
			intro.dimensionsLimit = new Vector2(300, 100);
			// There are two blood sprites and two colours, both with alpha 0, so the arrays pair
			// up by index.
			intro.bloodySprite = Kit.Many<tk2dSlicedSprite>("blood", intro.transform, 2);
			intro.bloodColor = new[] { new Color(1, 0, 0, 0), new Color(0.5f, 0, 0, 0) };
			intro.logoName = Kit.Obj("logo", intro.transform, 0, 10);
			// The logo object is made with 10 as its second number, and its target position has 3
			// there.
			intro.targetLogoPosition = new Vector3(0, 3, 0);
			intro.targetLogoScale = Vector3.one;
			intro.zombieScratch = Kit.Obj("zombieScratch", intro.transform);
			// The two scratch objects pair with the two times by index: 0.2 for the first and 0.3
			// for the second.
			intro.scratchPositions = new[] { Kit.Obj("scratch1", intro.transform, 2, 1), Kit.Obj("scratch2", intro.transform, 4, -1) };
			intro.scratchTimes = new[] { 0.2f, 0.3f };
			Kit.Fill(intro);
		}
	}
}

// The levels, "level1".."level10": run control, camera rig, HUD and its menus, the finish.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds level n: GameRunCtrl with start and end, a camera rig holding the HUD and its
		/// menus, the finish trigger and road signs, then the obstacles and extras.
		/// </summary>
		static void Level(int n)
		{
			// Started by name: Main wakes after the build, with car 0's data as the garage loads it.
			Main main = Main._main ? Main._main : ((GameObject)Object.Instantiate(Resources.Load("Main"))).GetComponent<Main>();
			// Car data is filled only when Main has none yet, and LoadData runs on it before the
			// level reads it.
			if (main.nowcarData == null)
			{
				main.nowcarData = GarageCar(0);
				main.nowcarData.LoadData();
			}

			Transform level = Kit.Obj("Level" + n).transform;
			GameRunCtrl run = Kit.Obj("GameRunCtrl", level).AddComponent<GameRunCtrl>();
			run.start = Kit.Obj("start", level, 0, 0).transform;
			// The finish moves out 20 per level: level 1 ends at x 220 and level 3 at 260.
			run.end = Kit.Obj("end", level, 200 + 20 * n, 0).transform;
			run.distancdMoney = new float[Main.TotalLevelCount];
			// One reward per level index, 500 plus 100 for each step: index 0 gets 500 and index 4
			// gets 900.
			for (int i = 0; i < run.distancdMoney.Length; i++) run.distancdMoney[i] = 500 + 100 * i;
			run.boxlist = new List<GameObject>();
			run.breakBoxlist = new List<GameObject>();

			run.carCamera = Kit.Obj("CameraRig", level).AddComponent<CameraFollow>();
			Camera cam = Kit.MainCamera();
			// The camera is a child of the rig, so moving the rig carries the camera and the HUD
			// under it.
			cam.transform.parent = run.carCamera.transform;
			run.carCamera.tkcamera = cam.gameObject.AddComponent<tk2dCamera>();

			// The HUD sits 10 units in front of the camera on z and moves with it.
			Transform hud = Kit.Obj("HUD", cam.transform, 0, 0, 10).transform;
			GameRunUI ui = Kit.Obj("GameRunUI", hud).AddComponent<GameRunUI>();
			run.gameRunUi = ui;
			ui.accelerateButton = Kit.Button("accelerateButton", hud, 12, -6);
			ui.boostButton = Kit.Button("boostButton", hud, 9, -6);
			ui.shootButton = Kit.Button("shootButton", hud, 6, -6);
			ui.menuButton = Kit.Button("menuButton", hud, 12, 7);
			ui.menuimage = Kit.Obj("menuimage", ui.menuButton.transform).AddComponent<tk2dSprite>();
			ui.carpoint = Kit.Obj("carpoint", hud, -10, 7).AddComponent<tk2dTiledSprite>();
			ui.carPointXPositionLimit = 20;
			ui.maxDistanceTileSpriteLimitLength = 20;
			ui.boosterRotationbegin = 90;
			ui.boosterRotationLimit = 180;
			ui.addTextList = new[] { "Zombie smasher!", "Awesome!", "Road rage!" };
			Kit.Fill(ui);
			// Kit.Fill gave gunMissText a blank child if it was unset; its object starts hidden.
			ui.gunMissText.gameObject.SetActive(false);

			// The stop, attack, win, race and lose menus share the spot (80, 40) in HUD space,
			// apart from the buttons near the origin.
			StopMenu stop = Kit.Obj("StopMenu", hud, 80, 40).AddComponent<StopMenu>();
			stop.backButton = Kit.Button("stopBack", stop.transform, 0, 2);
			stop.garageButton = Kit.Button("stopGarage", stop.transform, 0, 0);
			stop.retryButton = Kit.Button("stopRetry", stop.transform, 0, -2);
			stop.mainMenuButton = Kit.Button("stopMainMenu", stop.transform, 0, -4);
			// The UI keeps the stop menu as a Transform and the other menus as their components.
			ui.stopMenu = stop.transform;

			AttackCompleteMenu attack = Kit.Obj("AttackCompleteMenu", hud, 80, 40).AddComponent<AttackCompleteMenu>();
			attack.retryButton = Kit.Button("attackRetry", attack.transform, -2, -4);
			attack.garageButton = Kit.Button("attackGarage", attack.transform, 2, -4);
			attack.distanceText = Kit.Text("attackDistance", attack.transform);
			attack.monstersKillText = Kit.Text("attackKills", attack.transform);
			attack.totalCashText = Kit.Text("attackCash", attack.transform);
			ui.attackMenu = attack;

			WinMenu win = Kit.Obj("WinMenu", hud, 80, 40).AddComponent<WinMenu>();
			win.okButton = Kit.Button("winOk", win.transform, 4, -4);
			win.playAgain = Kit.Button("winPlayAgain", win.transform, 0, -4);
			win.garageButton = Kit.Button("winGarage", win.transform, -4, -4);
			win.distanceText = Kit.Text("winDistance", win.transform);
			win.monstersKillText = Kit.Text("winKills", win.transform);
			win.totalCashText = Kit.Text("winCash", win.transform);
			win.totalScoreTextMesh = Kit.Text("winScore", win.transform);
			win.starList = new[] { Kit.Obj("star1", win.transform, -2, 3).transform, Kit.Obj("star2", win.transform, 0, 3).transform, Kit.Obj("star3", win.transform, 2, 3).transform };
			win.newHighScore = Kit.Obj("newHighScore", win.transform, 4, 3);
			Kit.Fill(win);
			ui.winmenu = win;

			RaceComplete race = Kit.Obj("RaceComplete", hud, 80, 40).AddComponent<RaceComplete>();
			race.retryButton = Kit.Button("raceRetry", race.transform, -2, -4);
			race.backButton = Kit.Button("raceBack", race.transform, 2, -4);
			race.info = Kit.Text("raceInfo", race.transform);
			race.newrecord = Kit.Obj("newrecord", race.transform, 4, 3).transform;
			Kit.Fill(race);
			ui.racecompletemenu = race;

			LoseMenu lose = Kit.Obj("LoseMenu", hud, 80, 40).AddComponent<LoseMenu>();
			lose.retryButton = Kit.Button("loseRetry", lose.transform, -2, -4);
			lose.backButton = Kit.Button("loseBack", lose.transform, 2, -4);
			lose.info = Kit.Text("loseInfo", lose.transform, "Race lost!\nTry another setup.");
			Kit.Fill(lose);
			ui.losemenu = lose;

			HowToPlay how = Kit.Obj("HowToPlay", hud, 0, 25).AddComponent<HowToPlay>();
			how.okbutton = Kit.Button("howToPlayOk", how.transform, 0, -4);

			// The finish trigger is 2 wide and 400 tall under run.end, so a car crossing end's x
			// at any height meets it.
			BoxCollider2D finish = Kit.Obj("TargetBuilding", run.end).AddComponent<BoxCollider2D>();
			finish.isTrigger = true;
			finish.size = new Vector2(2, 400);
			finish.gameObject.AddComponent<TargetBuilding>();

			ViewObjectControl scenery = Kit.Obj("Scenery", level).AddComponent<ViewObjectControl>();
			// A sign every 50 units short of the end: level 1, ending at 220, gets signs at 50,
			// 100, 150 and 200.
			for (int x = 50; x < run.end.localPosition.x; x += 50) Kit.Obj("roadSign" + x, scenery.transform, x, 2);

			// Obstacles come first, then the background items and road path.
			LevelObstacles(level, n);
			LevelExtras(level);
		}
	}
}

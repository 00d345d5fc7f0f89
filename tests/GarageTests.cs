/*
 * Tests for the car-select garage, driven through a simulated host. Play.Start opens a scene on a
 * save, Host taps, presses keys and advances time, and the checks read the Main singleton,
 * on-screen text, button scales and values stored through ES2. Garage opens the garage in story
 * mode and Championship switches it to a championship level. Tests that keep a save string reopen
 * the garage on it to see what the previous visit stored. Nearly every test ends by requiring
 * Engine.errors to be empty.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GarageTests
{
	/// <summary>
	/// Returns the Main singleton once the garage scene is running on the given save; a null save
	/// lets Play.Start pick one, and the result is kept for the reopen. With sound off, the
	/// preference is written first and the method calls itself with sound left true, so the garage
	/// opens a second time on the same save. The recursion stops after that one extra call.
	/// </summary>
	static Main Garage(string save = null, bool sound = true)
	{
		save = Play.Start("carselect", save);
		if (sound) return Main.GetSingle();
		PlayerPrefs.SetString("sound", "False");	// as the title's option menu leaves it
		return Garage(save);
	}

	/// <summary>The garage as the title's championship button and the map's level pick reach it.</summary>
	static Main Championship(int level, string save = null)
	{
		// The championship fields are set on the live singleton before the scene reloads, so the
		// garage built by the reload sees championship mode. Engine.Step then runs one frame so
		// its start-up code has run before the caller's checks.
		Main main = Garage(save);
		main.mode = Main.CHAMPIONSHIP;
		main.championlevel = level;
		Engine.LoadScene("carselect");
		Engine.Step();
		return main;
	}

	/// <summary>
	/// Reads the string an EasyFontTextMesh shows, e.g. "4,000" with a thousands separator.
	/// </summary>
	static string Text(string name) { return Host.Find(name).GetComponent<EasyFontTextMesh>().Text; }
	/// <summary>
	/// Buttons are hidden by scaling, so the tests read 0 as hidden and 1 as shown.
	/// </summary>
	static float Scale(string name) { return Host.Find(name).transform.localScale.x; }
	/// <summary>
	/// Counts scene-change overlays, so a test can tell whether repeated presses stack transitions.
	/// </summary>
	static int Overlays() { return Engine.Objects().Count(g => g.GetComponent<SceneChange>() != null); }
	static bool[] Shown(GameObject[] parts) { return Array.ConvertAll(parts, p => p.activeSelf); }

	[Fact]
	public void StoryGarageLoadsTheCarsStepsThroughThemAndSavesOnTheWayToTheMap()
	{
		// The first visit seeds the new save with each car's defaults: RedCar locked, and only
		// GoldCar's first engine tier unlocked.
		string save = Play.NewSave();
		Garage(save);
		Assert.False(ES2.Load<bool>("story.txt?tag=RedCarisunlock"));
		Assert.Equal(new[] { true, false, false }, ES2.LoadArray<bool>("story.txt?tag=GoldCarengineLevelUnlock"));
		// Unlocking GoldCar in storage and then reopening shows that the garage reads car unlocks
		// from the save.
		ES2.Save(true, "story.txt?tag=GoldCarisunlock");
		CarSelectCtrl garage = Garage(save).carselect;
		Assert.Equal("4,000", Text("money"));
		// The first car has no left neighbour, so its arrow is hidden.
		Assert.Equal(0, Scale("leftButton"));
		Host.Tap("rightButton");
		// The second car, RedCar, is locked on a new save, so Go is hidden.
		Assert.Equal(0, Scale("goButton"));
		Host.Tap("rightButton");
		// The third tap to the right lands on the last car and does not move past it: only car 2
		// stays active and the right arrow is hidden.
		Host.Tap("rightButton");
		Assert.Equal(new[] { false, false, true }, Shown(garage.cars.Select(c => c.gameObject).ToArray()));
		Assert.Equal(0, Scale("rightButton"));
		Assert.Equal(1, Scale("goButton"));
		// Three taps to the left from index 2 stop at 0 instead of wrapping around.
		Host.Tap("leftButton");
		Host.Tap("leftButton");
		Host.Tap("leftButton");
		Assert.Equal(0, garage.nowIndex);
		Assert.Equal(0, Scale("leftButton"));
		Host.Tap("rightButton");
		Host.Tap("rightButton");
		// Buys GoldCar's first engine tier, which the map visit is later shown to have saved.
		Host.Tap("engineBoard");

		Host.Tap("shopButton");
		// The first Escape closes the shop and leaves the garage loaded.
		Host.Key("Escape");
		Host.Wait(0.6f);
		Assert.False(Shop.InShow());
		Assert.Equal("carselect", Application.loadedLevelName);
		Host.Key("Escape");
		Host.Key("Escape");
		// Two further Escapes still produce only one transition overlay.
		Assert.Equal(1, Overlays());
		Host.Wait(2);
		Assert.Equal("map", Application.loadedLevelName);
		// Leaving for the map stores the chosen car's index and its engine level.
		Assert.Equal(2, ES2.Load<int>("story.txt?tag=carid"));
		Assert.Equal(1, ES2.Load<int>("story.txt?tag=GoldCarnowengineLevel"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionshipGarageShowsTheLevelsCarAndKeepsTheLevelsMoney()
	{
		string save = Play.NewSave();
		Main main = Championship(1, save);
		CarSelectCtrl garage = main.carselect;
		// Championship level 1 shows only the middle car, and both arrows are hidden because it
		// cannot be changed.
		Assert.Equal(new[] { false, true, false }, Shown(garage.cars.Select(c => c.gameObject).ToArray()));
		Assert.Equal(0, Scale("leftButton"));
		Assert.Equal(0, Scale("rightButton"));
		Assert.Equal(3500, main.money);
		// The level's money is stored under the level number in the championship file.
		Assert.Equal(3500, ES2.Load<int>("cp.txt?tag=1money"));
		Assert.Equal("1,000", Text("engineBoardPrice"));
		Host.Tap("engineBoard");
		Host.Tap("mapButton");
		Host.Wait(2);
		// Picking a level on the map leads back to the garage, not straight into the race.
		Host.Tap("level2");
		Host.Wait(2);
		Assert.Equal("carselect", Application.loadedLevelName);
		// The 1,000 spent on the engine stays spent after the map round trip, and the board now
		// prices the next tier at 2,500.
		Assert.Equal(2500, main.money);
		Assert.Equal(1, main.carselect.nowCar.nowengineLevel);
		Assert.Equal("2,500", Text("engineBoardPrice"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TappingALockedCarsPriceBuysItOrAsksForMoreCash()
	{
		Main main = Garage();
		Host.Tap("rightButton");
		// Tapping right on a fresh save shows the locked RedCar at 3,000. Its upgrade boards read
		// "n/a" until it is bought.
		Assert.Equal("3,000", Text("carCost"));
		Assert.Equal("n/a", Text("engineBoardPrice"));
		Host.Tap("carPrice");
		// The purchase takes 4,000 − 3,000 = 1,000, unlocks the car, saves the unlock, removes the
		// lock sprite and plays the money sound.
		Assert.Equal(1000, main.money);
		Assert.True(main.carselect.nowCar.isUnlock);
		Assert.True(ES2.Load<bool>("story.txt?tag=RedCarisunlock"));
		Assert.Null(Host.Find("carLock"));
		Assert.Equal("1,000", Text("engineBoardPrice"));
		Assert.Contains("money", AudioController.Played);

		Host.Tap("rightButton");
		// With 1,000 left, GoldCar cannot be afforded, so the price tap opens the need-more-cash
		// prompt instead.
		Host.Tap("carPrice");
		NeedMoreCash ask = Object.FindObjectOfType<NeedMoreCash>();
		// The prompt grows in from below full scale and reaches 1 within about 0.6 s.
		Assert.True(ask.transform.localScale.x < 1);
		Host.Wait(0.6f);
		Assert.Equal(1, ask.transform.localScale.x, 3);
		Host.Tap("noButton");
		// Unity's bool conversion of the component is false once it has been destroyed, so No
		// removes the prompt without opening the shop.
		Assert.False(ask);
		Assert.False(Shop.InShow());
		Host.Tap("carPrice");
		// Yes swaps the prompt for the shop and changes neither the money nor the lock.
		Host.Tap("yesButton");
		Assert.Null(Object.FindObjectOfType<NeedMoreCash>());
		Assert.True(Shop.InShow());
		Assert.Equal(1000, main.money);
		Assert.False(main.carselect.nowCar.isUnlock);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void UpgradeBoardsBuyPartsShowThemOnTheCarAndPriceTheNextLevel()
	{
		string save = Play.NewSave();
		Main main = Garage(save);
		CarSelectSprite car = main.carselect.cars[0];
		UpLevelSpriteCtrl[] boards = main.carselect.upList;
		Assert.Equal("1,000", Text("engineBoardPrice"));
		Host.Tap("sawBoard");
		// The saw costs 4,000 − 2,500 = 1,500 and has a single tier, so its board then reads
		// "Maxed out". The money sound plays before the install sound.
		Assert.Equal(2500, main.money);
		Assert.Equal(new[] { true, true }, Shown(car.saws));
		Assert.Equal("Maxed out", Text("sawBoardPrice"));
		Assert.Equal(new[] { "money", "instal" }, AudioController.Played);
		// On a bought part, the next tap unequips it and the one after re-equips it. Neither tap
		// charges, so the money stays 2,500.
		Host.Tap("sawBoard");
		Assert.Equal(new[] { false, false }, Shown(car.saws));
		Host.Tap("sawBoard");
		Assert.Equal(new[] { true, true }, Shown(car.saws));
		Assert.Equal(2500, main.money);

		Host.Tap("gunBoard");
		Assert.True(car.gun.activeSelf);
		Assert.Equal("900", Text("gunBoardPrice"));
		// Board 4 lights one level sprite for each tier owned, so one tier owned lights the first
		// of three.
		Assert.Equal(new[] { true, false, false }, Shown(boards[4].levelSprites.Select(s => s.gameObject).ToArray()));
		Host.Tap("boostBoard");
		Assert.True(car.nos.activeSelf);
		Assert.Equal("600", Text("boostBoardPrice"));
		Host.Tap("fuelBoard");
		// Gun, boost and the first fuel tier together take 2,500 − 100 = 2,400.
		Assert.Equal(100, main.money);
		Assert.Equal("1,000", Text("fuelBoardPrice"));
		// Buying fuel tier 1 lights sprites 0 and 1 on board 2, and the board prices the next tier
		// at 1,000.
		Assert.Equal(new[] { true, true, false }, Shown(boards[2].levelSprites.Select(s => s.gameObject).ToArray()));
		Assert.Null(Object.FindObjectOfType<NeedMoreCash>());
		Host.Tap("engineBoard");
		// With 100 left, the 1,000 engine tier opens the prompt and nothing is charged.
		Assert.NotNull(Object.FindObjectOfType<NeedMoreCash>());
		Assert.Equal(100, main.money);
		Host.Tap("rightButton");
		// The next car is locked, so its boards read "n/a" again.
		Assert.Equal("n/a", Text("gunBoardPrice"));
		Assert.Empty(Engine.errors);

		// Reopening with sound off checks that a purchase still goes through while AudioController
		// records no clips.
		main = Garage(save, sound: false);
		Host.Tap("wheelBoard");
		Assert.Equal(3200, main.money);
		Assert.Equal("1,500", Text("wheelBoardPrice"));
		Assert.Equal(new[] { true, true, false }, Shown(main.carselect.upList[1].levelSprites.Select(s => s.gameObject).ToArray()));
		Assert.Empty(AudioController.Played);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void UpgradeBoardSlidesInForAnUnlockedCarAndModulesLightOnPress()
	{
		Garage();
		Transform broad = Host.Find("ModuleBroad").transform;
		Host.Tap("upgradeButton");
		Host.Wait(0.7f);
		// The module board slides in to the origin within 0.7 s and plays the show clip; OK slides
		// it back to its hidden position.
		Assert.True(broad.localPosition == Vector3.zero);
		Assert.Contains("show", AudioController.Played);
		Host.Tap("okButton");
		Host.Wait(0.7f);
		Assert.True(broad.localPosition == new Vector3(0, -1000, -1));
		// RedCar is locked on a fresh save, so the upgrade button leaves the board hidden.
		Host.Tap("rightButton");
		Host.Tap("upgradeButton");
		Host.Wait(0.7f);
		Assert.True(broad.localPosition == new Vector3(0, -1000, -1));

		tk2dSlicedSprite outline = Host.Find("CarModule1/outline").GetComponent<tk2dSlicedSprite>();
		Color old = outline.color;
		// Holding a module turns its outline red within 0.2 s, and releasing it restores the
		// colour read before the press.
		Host.Hold("module1");
		Host.Wait(0.2f);
		Assert.True(outline.color == Color.red);
		Host.Release("module1");
		Host.Wait(0.2f);
		Assert.True(outline.color == old);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DraggingTurnsTheStageZoomMovesTheCameraAndTheMetalSoundRepeats()
	{
		string save = Play.NewSave();
		Main main = Garage(save);
		CarSelectCameraControl stage = main.carselect.cameraControl;
		AudioSource metal = main.carselect.hitMetalSound;
		Host.Wait(0.1f);
		// The metal hit sound plays once within 0.1 s of the garage opening.
		Assert.Equal(1, metal.playCount);
		Host.Drag("cameraControl", 30);
		// A 30-unit drag turns the stage 30 degrees, plays the rotation sound once and sets an
		// auto-rotation speed with the same sign as the drag.
		Assert.Equal(30, stage.transform.eulerAngles.y, 2);
		Assert.Equal(1, stage.metalRotation.playCount);
		Assert.True(stage.autoRotateSpeed > 0);
		Host.Wait(1.1f);
		Host.Drag("cameraControl", -2);
		// The result 30 − 2 = 28 shows the angle held through the 1.1 s wait. The rotation sound
		// does not play again for this drag, and the auto-rotation speed flips to the drag's
		// negative sign.
		Assert.Equal(28, stage.transform.eulerAngles.y, 2);
		Assert.Equal(1, stage.metalRotation.playCount);
		Assert.True(stage.autoRotateSpeed < 0);

		Host.Tap("zoomButton");
		Host.Wait(0.6f);
		// Zooming in moves the camera to (0, 1, −5) and squares the stage to 0 degrees. It also
		// pushes the boards out to ±20 and the shop button up to 12, and hides Go.
		Assert.True(Camera.main.transform.position == new Vector3(0, 1, -5));
		Assert.Equal(0, stage.transform.eulerAngles.y, 2);
		Assert.Equal(-20, Host.Find("engineBoard").transform.localPosition.x, 2);
		Assert.Equal(20, Host.Find("gunBoard").transform.localPosition.x, 2);
		Assert.Equal(12, Host.Find("shopButton").transform.localPosition.y, 2);
		Assert.Equal(0, Scale("goButton"));
		Host.Tap("zoomButton");
		Host.Wait(0.6f);
		// Zooming out restores the camera, the 28-degree stage angle, the board and button
		// positions and Go.
		Assert.True(Camera.main.transform.position == new Vector3(0, 2, -10));
		Assert.Equal(28, stage.transform.eulerAngles.y, 2);
		Assert.Equal(-8, Host.Find("engineBoard").transform.localPosition.x, 2);
		Assert.Equal(5, Host.Find("shopButton").transform.localPosition.y, 2);
		Assert.Equal(1, Scale("goButton"));

		Host.Wait(5);
		// The metal sound has repeated within 5 s. On a reopen with sound off, it plays not once
		// in 7 s.
		Assert.True(metal.playCount >= 2);
		Assert.Empty(Engine.errors);
		metal = Garage(save, sound: false).carselect.hitMetalSound;
		Host.Wait(7);
		Assert.Equal(0, metal.playCount);
	}

	[Fact]
	public void GoSavesAndLoadsTheLevelOfTheMode()
	{
		string save = Play.NewSave();
		Garage(save);
		// Story level index 2 stored in the save becomes the scene "level3" when Go is pressed.
		ES2.Save(2, "story.txt?tag=nowlevel");
		Main main = Garage(save);
		Host.Tap("engineBoard");
		Host.Tap("goButton");
		// Go does not save straight away: the engine tier reaches storage only after about 0.55 s,
		// and the level loads about 0.5 s after that.
		Assert.Equal(0, ES2.Load<int>("story.txt?tag=GrayCarnowengineLevel"));
		Host.Wait(0.55f);
		Assert.Equal(1, ES2.Load<int>("story.txt?tag=GrayCarnowengineLevel"));
		Assert.Empty(Engine.errors);
		Host.Wait(0.5f);
		Assert.Equal("level3", Application.loadedLevelName);
		Assert.Equal("GrayCar", main.nowcarData.carName);

		// In championship level 4, Go saves under the "4" prefix of the championship file, loads
		// "level5" and races the RedCar.
		main = Championship(4, save);
		Host.Tap("gunBoard");
		Host.Tap("goButton");
		Host.Wait(0.55f);
		Assert.True(ES2.Load<bool>("cp.txt?tag=4gunEquip"));
		Assert.Empty(Engine.errors);
		Host.Wait(0.5f);
		Assert.Equal("level5", Application.loadedLevelName);
		Assert.Equal("RedCar", main.nowcarData.carName);
	}

	[Fact]
	public void ShopOpensFromTitleAndGarageSlidesOnUnscaledTimeAndBuysNothingUnpaid()
	{
		Play.Start("gamestart");
		Main main = Main.GetSingle();
		// Stopping game time shows that the shop slides in and out on unscaled time.
		Time.timeScale = 0;
		Host.Tap("shopButton");
		Shop shop = Object.FindObjectOfType<Shop>();
		Host.Wait(0.6f);
		Assert.True(shop.listGameObject.transform.localPosition == Vector3.zero);
		Assert.Equal(1, shop.paperSound.playCount);
		Assert.Equal("$4000", Text("shopMoney"));
		Host.Tap("buy1500");
		// A purchase request records the coin amount and one billing request keyed by the button
		// name. Money stays 4,000 because the request never completes.
		Assert.Equal(1500, PlayerPrefs.GetInt("salecoins"));
		Assert.Equal("buy1500", Unibiller.Requests.Single().Key);
		Host.Wait(1);
		Assert.Equal(4000, main.money);
		Host.Tap("shopBackButton");
		// The backdrop stays active while the list slides away, and is turned off once the list
		// reaches its hidden position.
		Assert.True(shop.backdropGameObject.activeSelf);
		Host.Wait(0.6f);
		Assert.True(shop.listGameObject.transform.localPosition == shop.hidePosition);
		Assert.False(shop.backdropGameObject.activeSelf);
		Assert.False(Shop.InShow());
		Time.timeScale = 1;
		Host.Tap("shopButton");
		// Opening the shop again reuses the same Shop instead of adding a second one.
		Assert.True(Object.FindObjectOfType<Shop>() == shop);
		Assert.Equal(1, Engine.Objects().Count(g => g.GetComponent<Shop>() != null));
		Host.Tap("shopBackButton");

		Host.Wait(3);
		Host.Tap("playButton");
		Host.Wait(2);
		Host.Tap("storyButton");
		Host.Wait(2);
		Host.Tap("level1");
		Host.Wait(2);
		// The title's shop is destroyed when the scene changes, so the garage opens a Shop of its
		// own.
		Assert.False(shop);
		Host.Tap("engineBoard");
		Host.Tap("shopButton");
		Assert.True(Shop.InShow() && Object.FindObjectOfType<Shop>() != shop);
		Host.Tap("shopBackButton");
		// The engine tier bought in the garage took 4,000 − 1,000 = 3,000.
		Assert.Equal(3000, main.money);
		Assert.Empty(Engine.errors);
	}

	static CarData Car(string name, int level)
	{
		// Level 0 leaves only the first engine tier unlocked and no weapon or gun. Level 1 also
		// unlocks engine tier 1, the weapon and the gun, and sets addgas to 1.
		return new CarData { carName = name, money = 500, engineLevelUnlock = new[] { true, level > 0, false }, engineLevelData = new[] { 1f, 2f, 3f }, nowengineLevel = level,
			wheelLevelUnlock = new[] { true, false, false }, wheelLevelData = new[] { 1f }, weaponUnlock = new[] { level > 0 }, gunEquip = level > 0, addgas = level };
	}

	[Fact]
	public void CarDataRoundTripsPerCarNameAndPerChampionshipLevel()
	{
		Main main = Garage();
		// Story data is stored per car name. A Truck saved at level 1 loads into another Truck,
		// and the Bus keeps its level-0 defaults.
		Car("Truck", 1).SaveData();
		CarData truck = Car("Truck", 0), bus = Car("Bus", 0);
		truck.LoadData();
		bus.LoadData();
		Assert.Equal(1, truck.nowengineLevel);
		Assert.Equal(new[] { true, true, false }, truck.engineLevelUnlock);
		Assert.Equal(new[] { true }, truck.weaponUnlock);
		Assert.True(truck.gunEquip);
		Assert.Equal(1, truck.addgas);
		Assert.Equal(0, bus.nowengineLevel);
		Assert.Equal(new[] { false }, bus.weaponUnlock);

		main.championlevel = 3;
		Car("Truck", 1).CpSaveData();
		main.championlevel = 4;
		CarData cp = Car("Truck", 0);
		// Championship data is stored per level. Level 4 has nothing saved, so the engine stays at
		// 0, yet the car comes out unlocked.
		cp.CpLoadData();
		Assert.Equal(0, cp.nowengineLevel);
		Assert.True(cp.isUnlock);
		main.championlevel = 3;
		cp.CpLoadData();
		Assert.Equal(1, cp.nowengineLevel);
		Assert.Equal(new[] { true, true, false }, cp.engineLevelUnlock);
		Assert.True(cp.gunEquip);
		// The championship load returns engine tier and gun but leaves addgas at the loading
		// object's 0, not the saved 1.
		Assert.Equal(0, cp.addgas);
	}

	[Fact]
	public void ChampionshipBoardsRefundEveryTierPaid()
	{
		Main main = Championship(0);
		CarData car = main.carselect.nowCar;
		Assert.Equal(3000, main.money);
		Host.Tap("engineBoard");
		// In a championship, a second tap on a bought board refunds it: money goes back to 3,000,
		// and level and unlocks return to tier 0.
		Assert.Equal(2000, main.money);
		Host.Tap("engineBoard");
		Assert.Equal(3000, main.money);
		Assert.Equal(0, car.nowengineLevel);
		Assert.Equal(new[] { true, false, false }, car.engineLevelUnlock);

		Host.Tap("wheelBoard");
		Host.Tap("wheelBoard");
		// Two wheel tiers take 3,000 − 700 = 2,300, and the third tap refunds both.
		Assert.Equal(700, main.money);
		Assert.Equal(2, car.nowwheelLevel);
		Host.Tap("wheelBoard");
		Assert.Equal(3000, main.money);
		Assert.Equal(0, car.nowwheelLevel);
		Assert.Equal(new[] { true, false, false }, car.wheelLevelUnlock);

		Host.Tap("sawBoard");
		Assert.Equal(1500, main.money);
		Host.Tap("sawBoard");
		Assert.Equal(3000, main.money);
		Assert.False(car.weaponEquip);

		// Fuel level 0 comes with the car, whatever its price entry: only the levels bought come back.
		car.gasLevelMoney[0] = 300;
		Host.Tap("fuelBoard");
		Host.Tap("fuelBoard");
		// Two fuel tiers take 1,500 together, and the refund returns exactly that, so money ends
		// at 3,000 rather than 3,300.
		Assert.Equal(1500, main.money);
		Host.Tap("fuelBoard");
		Assert.Equal(3000, main.money);
		Assert.Equal(0, car.nowgasLevel);
		Assert.Empty(Engine.errors);
	}
}

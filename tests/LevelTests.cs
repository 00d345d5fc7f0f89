/*
 * Tests that play a level: ToLevel opens the garage on a save, lets a callback set the chosen
 * car's data, presses Go and waits for the level. Drive then advances frames one at a time,
 * optionally pinning the car to a flat run at a fixed speed and copying the body's velocity to the
 * wheels and suspensions. Run and Car look up the current run controller and car through the Main
 * singleton on every access, so they follow each newly loaded scene. The tests check game states,
 * HUD text, scoring, fuel use, pausing and time scale, box reveal order and FixData tiers.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class LevelTests
{
	public static GameRunCtrl Run { get { return Main.GetSingle().gameRunctrl; } }
	public static CarCtrl Car { get { return Run.car; } }
	public static string Text(string name) { return Host.Find(name).GetComponent<EasyFontTextMesh>().Text; }

	/// <summary>From the garage into the level with Go; buy sets what the save holds of the car. Back
	/// on a save, the run before it must have gone without errors.</summary>
	public static string ToLevel(string save = null, Action<CarData> buy = null)
	{
		// The check runs only when a save is continued; a null save starts a fresh game.
		if (save != null) Assert.Empty(Engine.errors);
		save = Play.Start("carselect", save);
		// The callback edits the garage's current car before Go, so the level is built from the
		// edited data.
		if (buy != null) buy(Main.GetSingle().carselect.nowCar);
		Host.Tap("goButton");
		Host.Wait(2);
		return save;
	}

	/// <summary>The physics engine's part for that many seconds: the joints carry the wheel bodies
	/// with the car's body, and a road (when a speed is given) keeps the car level at that speed.</summary>
	internal static void Drive(float seconds, float speed = -1, Func<bool> until = null)
	{
		// Runs seconds × 60 frames, e.g. 30 for half a second. The until test is made before each
		// frame and ends the loop early once it returns true.
		for (int i = 0; i < seconds * 60 && (until == null || !until()); i++)
		{
			Rigidbody2D body = Car.rigidbody2D;
			// The default speed of −1 leaves the physics free. Any speed of 0 or more pins the car
			// level with no spin at that horizontal speed; 0 holds it still.
			if (speed >= 0)
			{
				body.velocity = new Vector2(speed, 0);
				body.angularVelocity = 0;
				Car.transform.rotation = Quaternion.identity;
			}
			// The chained assignment gives each wheel and its suspension the body's velocity,
			// indexing suspensions by the wheel index.
			for (int w = 0; w < Car.wheelBodyList.Count; w++) Car.wheelBodyList[w].rigidbody2D.velocity = Car.suspensions[w].rigidbody2D.velocity = body.velocity;
			Host.Wait(Engine.FrameTime);
		}
	}

	[Fact]
	public void StartBuildsTheChosenCarAtTheStartAndWaitsReady()
	{
		string save = ToLevel(null, c => { c.nowgasLevel = 1; c.weaponEquip = true; c.gunEquip = true; c.boostEquip = true; });
		Assert.Equal("level1", Application.loadedLevelName);
		// The first visit opens on the how-to-play guide, and its OK button switches the state to
		// ready.
		Assert.Equal(GameRunCtrl.howtoplay, Run.gameState);
		Host.Wait(1);
		Assert.Equal(Vector3.zero, Host.Find("HowToPlay").transform.localPosition);
		Host.Tap("howToPlayOk");
		Assert.Equal(GameRunCtrl.ready, Run.gameState);

		CarCtrl car = Car;
		Assert.Equal("GrayCar(Clone)", car.name);
		Assert.Equal(8, car.gameObject.layer);
		// Fuel tier 1 gives 100 + 50 × 1 = 150, the same formula the FixData test covers.
		Assert.Equal(150f, car.fuel);
		Assert.Equal(1, car.sawLevel);
		Assert.Equal(20, car.gunNumber);
		Assert.Equal(2, car.wheelBodyList.Count);
		for (int i = 0; i < 2; i++)
		{
			GameObject s = car.suspensions[i].gameObject;
			Assert.Equal(car.rigidbody2D, s.GetComponent<SpringJoint2D>().connectedBody);
			Assert.Equal(car.rigidbody2D, s.GetComponent<SliderJoint2D>().connectedBody);
			Assert.Equal(car.wheelBodyList[i].rigidbody2D, car.suspensions[i].connectedBody);
			Assert.Equal(0.6f, car.wheelBodyList[i].GetComponent<CircleCollider2D>().radius, 3);
		}
		Assert.True(car.sawCtrl.transform.parent == car.transform);
		Assert.NotNull(car.gun.GetComponent<GunCtrl>());
		Assert.NotNull(car.nos.GetComponent<NosCtrl1>());
		Assert.Equal("music", AudioController.CurrentMusic);
		Assert.Equal(0f, Run.maxdistan);
		// The first visit stores a best distance of 0.01 while the run's own maximum starts at 0.
		Assert.Equal(0.01f, ES2.Load<float>("story.txt?tag=level1maxdistance"));

		Host.Wait(1);
		Assert.Equal(Run.start.position, car.transform.position);
		// The camera sits 8 units ahead of the car and 3 units above it.
		Assert.Equal(car.transform.position + new Vector3(8, 3, 0), new Vector3(Run.carCamera.transform.position.x, Run.carCamera.transform.position.y, 0));
		Assert.True(car.wheeluse[0] && car.suspensions[0].useMotor && car.suspensions[0].motor.motorSpeed == 0);

		// The next visit skips the guide and reads the stored best distance.
		ToLevel(save);
		Assert.Equal(GameRunCtrl.ready, Run.gameState);
		Assert.Equal(0.01f, Run.maxdistan);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BoostOrAccelerateRunsTheCarWithTiltScoresAndHud()
	{
		ToLevel(null, c => { c.boostEquip = true; c.gunEquip = true; });
		Host.Tap("howToPlayOk");
		CarCtrl car = Car;
		GameRunUI ui = Run.gameRunUi;

		// Boost starts the run and pushes along the heading up to its cap, for its time (2 s), once
		// the road or the boost torque has lifted the nose.
		car.transform.rotation = Quaternion.Euler(0, 0, 2);
		Host.Hold("boostButton");
		Assert.Equal(GameRunCtrl.run, Run.gameState);
		Assert.True(car.boostOpen);
		Assert.Contains("nos", AudioController.Played);
		Drive(1);
		// After 1 s of boost, the speed is 8 to 14 and boostTime is about 1.
		Assert.InRange(car.rigidbody2D.velocity.x, 8f, 14f);
		Assert.InRange(car.boostTime, 0.9f, 1.1f);
		Drive(Engine.FrameTime, 40);
		Drive(0.05f);
		// One pinned frame at 40, then free frames, settle the speed near the boost cap of about
		// 30.
		Assert.InRange(car.rigidbody2D.velocity.magnitude, 29f, 30.5f);
		// The gauge turns with boostTime; at boostTime 1 it reads 90 − 1/4 × 180 = 45 degrees.
		Assert.Equal(90 - car.boostTime / 4 * 180, ui.boostMask.localEulerAngles.z, 1f);
		// Boosting burns no fuel.
		Assert.Equal(100f, car.fuel);
		Drive(1.2f);
		Assert.False(car.boostOpen);
		Assert.False(car.boosCanUse);
		Assert.Equal("OUT OF BOOST !", Text("infoText"));
		Host.Release("boostButton");

		Host.Hold("accelerateButton");
		Assert.Equal(1, car.dir);
		Drive(1, 10);
		Assert.InRange(car.fuel, 98.9f, 99.1f);
		// A speed of 10 units/s shows as 36, i.e. 10 × 3.6. The fuel readout shows fuel × 10, and
		// the map marker sits at x / end.x × 20.
		Assert.Equal("36", Text("speedText"));
		Assert.Equal(160, ui.speedArrow.localEulerAngles.z, 1);
		Assert.InRange(int.Parse(Text("fuleLeftText")), (int)(car.fuel * 10), (int)(car.fuel * 10) + 1);
		Assert.Equal("20", Text("gunnumberText"));
		Assert.Equal(car.transform.position.x / Run.end.position.x * 20, ui.carpoint.dimensions.x, 0.05);
		Drive(0.2f, 40);
		Assert.Equal(1.1f, car.motoaudio.pitch, 3);
		// Even while pinned at 40 each frame, accelerating holds the speed near 20 once the frame
		// has run, with the engine pitch at 1.1.
		Assert.InRange(car.rigidbody2D.velocity.magnitude, 19.9f, 20f);
		Host.Release("accelerateButton");
		Assert.Equal(0, car.dir);
		float fuel = car.fuel;
		Drive(0.5f, 10);
		// Releasing the pedal stops the fuel burn, and the engine pitch falls back below 1.1.
		Assert.Equal(fuel, car.fuel);
		Assert.True(car.motoaudio.pitch < 1.1f);

		Host.Tilt(0.1f);
		// A tilt of ±0.1 steers and 0.04 does not, so the dead zone ends between those values.
		Assert.Equal(1, car.angledir);
		Host.Tilt(-0.1f);
		Assert.Equal(-1, car.angledir);
		Host.Tilt(0.04f);
		Assert.Equal(0, car.angledir);
		Drive(0.5f);

		// A full turn in the air scores a flip; 150 units without touching the road (it ends at x
		// 35), a leap.
		car.rigidbody2D.angularVelocity = 400;
		Drive(2, -1, () => Run.carEffectScore > 0);
		car.rigidbody2D.angularVelocity = 0;
		Drive(0.1f);
		Assert.Equal("FLIP！+60 SCORES", Text("infoText"));
		Assert.Equal(60, Run.carEffectScore);
		Drive(1.5f);
		Drive(10, 20, () => car.hasAddFlyScore);
		// The leap is scored at x 185 to 186, i.e. the road's end at 35 plus 150 units.
		Assert.InRange(car.transform.position.x, 185, 186);
		Drive(0.05f, 20);
		Assert.Equal("150M LEAP! +50 SCORES", Text("infoText"));
		// The flip's 60 plus the leap's 50 gives 110.
		Assert.Equal(110, Run.carEffectScore);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RunEndsOutOfFuelThenTooSlowAndTheAttackMenuFollows()
	{
		ToLevel();
		Host.Tap("howToPlayOk");
		Host.Hold("accelerateButton");
		Drive(0.5f, 10);
		Car.fuel = 0.2f;   // nearly empty tank
		// At about 1 fuel per second, 0.2 runs out within the half second.
		Drive(0.5f, 10);
		Assert.Equal("OUT OF FUEL !", Text("infoText"));
		Assert.False(Run.gameRunUi.accelerateButton.enabled);
		Assert.Equal(0, Car.dir);
		Drive(2.4f, 0);
		// The car is held still for 2.4 s and the run goes on; only about 0.2 s later does the
		// game end as too slow.
		Assert.Equal(GameRunCtrl.run, Run.gameState);
		Host.Wait(0.2f);
		Assert.Equal(GameRunCtrl.gameover, Run.gameState);
		Assert.Equal("TOO SLOW!", Text("infoText"));
		Assert.Equal(15, Car.rigidbody2D.drag);
		Host.Wait(2.9f);
		Assert.False(Run.gameRunUi.attackMenu.hasBeginShow);
		Host.Wait(0.2f);
		// The attack menu begins about 3 s after game over, and at that point time stops.
		Assert.True(Run.gameRunUi.attackMenu.hasBeginShow);
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MenuPausesAndTheStopMenuResumesOrLeaves()
	{
		string save = ToLevel();
		Host.Tap("howToPlayOk");
		Host.Tap("menuButton");
		Assert.Equal(0, Time.timeScale);
		Host.Wait(0.6f);
		// The stop menu slides in within 0.6 s although time is stopped.
		Assert.Equal(new Vector3(0, 0, -18), Run.gameRunUi.stopMenu.localPosition);
		Host.Tap("stopBack");
		Assert.Equal(1, Time.timeScale);
		Host.Wait(0.6f);
		Assert.Equal(40, Run.gameRunUi.stopMenu.localPosition.y);

		// Each exit button loads its own scene and puts time back to 1. Retry stays in level1, so
		// ToLevel runs only when a previous exit left the level.
		foreach (string[] way in new[] { new[] { "stopRetry", "level1" }, new[] { "stopGarage", "carselect" }, new[] { "stopMainMenu", "gamestart" } })
		{
			if (Application.loadedLevelName != "level1") ToLevel(save);
			Host.Tap("menuButton");
			Host.Tap(way[0]);
			Host.Wait(2);
			Assert.Equal(way[1], Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MessagesShowOneAtATimeAndSlowMotionKeepsAPause()
	{
		ToLevel();
		Host.Tap("howToPlayOk");
		// A long update interval keeps the forced reading of 20 fps.
		Main.GetSingle().showfps.updateInterval = 1000;
		Main.GetSingle().showfps.f_Fps = 20;   // a slow device
		Host.Hold("accelerateButton");
		Drive(0.1f, 20);
		Drive(10, 20, () => Run.monsterKill > 0);
		Drive(0.1f, 20);
		Assert.Contains(Text("infoText"), Run.gameRunUi.addTextList.Select(t => t.ToUpper()));
		// A kill shows one of the kill messages in capitals and starts slow motion at 0.2 time
		// scale.
		Assert.Equal(0.2f, Time.timeScale);
		string shown = Text("infoText");
		Car.rigidbody2D.angularVelocity = 4000;
		Drive(1, -1, () => Run.carEffectScore > 0);
		Car.rigidbody2D.angularVelocity = 0;
		Assert.Equal(60, Run.carEffectScore);
		// A flip scored while a message is showing adds its score but does not replace the text.
		Assert.Equal(shown, Text("infoText"));
		Drive(1, 20);
		Assert.Equal(1, Time.timeScale);

		int kills = Run.monsterKill;
		Drive(10, 20, () => Run.monsterKill > kills);
		Assert.Equal(0.2f, Time.timeScale);
		Host.Tap("menuButton");
		Host.Wait(2);
		// Pausing during slow motion keeps time at 0 even after the slow motion would have ended;
		// Back then restores 1.
		Assert.Equal(0, Time.timeScale);
		Host.Tap("stopBack");
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FixDataTiersAndBoxRevealOrder()
	{
		Play.Start("level1");
		// Three boxes are placed at x 500, 460 and 480.
		GameObject[] mine = { Kit.Obj("b1", null, 500), Kit.Obj("b2", null, 460), Kit.Obj("b3", null, 480) };
		foreach (GameObject b in mine) b.tag = "Box";
		Host.Wait(1);
		GameObject[] order = Run.boxlist.ToArray();
		// The box list is sorted by x, so these boxes come last as 460, 480, 500.
		Assert.Equal(order.OrderBy(b => b.transform.position.x), order);
		Assert.Equal(new[] { mine[1], mine[2], mine[0] }, order.Skip(order.Length - 3));
		Car.transform.position = new Vector3(400, 0, 0);
		for (int i = 0; i < 600 && Run.boxlist.Count > 0; i++)
		{
			int left = Run.boxlist.Count;
			Host.Wait(Engine.FrameTime);
			// With the car at x 400, at most one box leaves the list each frame. Boxes still
			// waiting stay hidden, and by the end all three are shown.
			Assert.InRange(left - Run.boxlist.Count, 0, 1);
			Assert.All(order.Skip(order.Length - Run.boxlist.Count), b => Assert.False(b.activeSelf));
		}
		Assert.All(mine, b => Assert.True(b.activeSelf));

		CarData d = Main.GetSingle().nowcarData;
		for (int tier = 0; tier < 3; tier++)
		{
			d.nowgasLevel = d.nowengineLevel = d.nowwheelLevel = d.nowboostLevel = d.nowgunLevel = tier;
			d.weaponEquip = tier > 0;
			Car.FixData();
			// Each tier adds 50 fuel, 10 shots and 10 moto, and subtracts 500 from speed. At tier
			// 2: fuel 200, gun 40, moto 50, speed −4000, friction 1, boost time 4; maxBooster
			// stays 4.
			Assert.Equal(100f + 50 * tier, Car.fuel);
			Assert.Equal(Car.fuel, Car.fullFuel);
			Assert.Equal(tier > 0 ? 1 : 0, Car.sawLevel);
			Assert.Equal(20 + 10 * tier, Car.gunNumber);
			Assert.Equal(30f + 10 * tier, Car.moto);
			Assert.Equal(-3000f - 500 * tier, Car.speed);
			Assert.Equal(new[] { 0.5f, 0.75f, 1f }[tier], Car.wheelFriction);
			Assert.Equal(2f + tier, Car.boostTime);
			Assert.Equal(4f, Car.maxBooster);
		}
	}
}


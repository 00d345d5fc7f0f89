/*
 * Small scene components are checked one at a time. Some are checked on objects built in the test,
 * others after starting a scene and tapping, tilting, dragging or stepping through Host and
 * Engine. The mini-game test follows one whole round to the payout and then replays it from the
 * saved game. Several tests share the RunMiniGame and GarageCar helpers to reach a state first.
 * Every test requires that the engine logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
	/// <summary>
	/// Makes a parent named name with the given number of children, named child0, child1 and so on.
	/// </summary>
	static GameObject Group(string name, int children)
	{
		GameObject go = Kit.Obj(name);
		for (int i = 0; i < children; i++) Kit.Obj("child" + i, go.transform);
		return go;
	}

	[Fact]
	public void ObjectPainterEndNamesTheGroupAndRemovesItself()
	{
		Play.Start("gamestart");
		GameObject trees = Group("Trees", 3);
		ObjectPainter painter = Kit.Obj("painter").AddComponent<ObjectPainter>();
		painter.groupParent = trees.transform;
		painter.EndPaintObject();
		// The group's name gets its child count appended.
		Assert.Equal("Trees : 3", trees.name);
		// False here means the painter component has been destroyed.
		Assert.False(painter);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SetScaleControlScalesRestoresAndTurnsChildren()
	{
		Play.Start("gamestart");
		SetScaleControl c = Group("rocks", 2).AddComponent<SetScaleControl>();
		Transform child = c.transform.GetChild(1);
		c.newScale = 2;
		// Scales multiply: 2 then 3 gives 6. Each CanleNewScale takes back the last step (6 back
		// to 2, then to 1). A third one has nothing left to undo and leaves 1.
		c.SetNewScale();
		c.newScale = 3;
		c.SetNewScale();
		Assert.Equal(new Vector3(6, 6, 6), child.localScale);
		c.CanleNewScale();
		Assert.Equal(new Vector3(2, 2, 2), child.localScale);
		c.CanleNewScale();
		c.CanleNewScale();
		Assert.Equal(Vector3.one, child.localScale);
		c.newRotation = 90;
		c.SetRotation();
		// SetRotation turns each child about y by newRotation degrees.
		Assert.Equal(90, child.localEulerAngles.y, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DaoRecentresItsPathOnStart()
	{
		Play.Start("gamestart");
		Ferr2D_Path path = Kit.Obj("terrain", null, 1, 1).AddComponent<Ferr2D_Path>();
		path.pathVerts = new List<Vector2> { new Vector2(2, 2), new Vector2(6, 4) };
		// The vertices are centred on their midpoint (4, 3): (2, 2) becomes (-2, -1) and (6, 4)
		// becomes (2, 1). The object moves by the same (4, 3) and ends at (5, 4, 0).
		Kit.Obj("dao").AddComponent<dao>().t = path;
		Host.Wait(0.1f);
		Assert.Equal(new Vector3(5, 4, 0), path.transform.position);
		Assert.Equal(new List<Vector2> { new Vector2(-2, -1), new Vector2(2, 1) }, path.pathVerts);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Ferr2DAnimationFollowsFrameDurationsInBothLoopModes()
	{
		Ferr2D_Animation a = new Ferr2D_Animation("walk");
		a.frames.Add(new Ferr2D_Frame { index = 3, duration = 0.1f });
		a.frames.Add(new Ferr2D_Frame { index = 5, duration = 0.2f });
		// The frames last 0.1 + 0.2 = 0.3 s, so 0.05 falls in frame 3, 0.25 in frame 5, and 0.35
		// wraps to 0.05 and frame 3 again.
		a.CalcMax();
		float t = 0.35f;
		Assert.Equal(new[] { 3, 5, 3 }, new[] { a.GetFrame(0.05f), a.GetFrame(0.25f), a.GetFrame(t) });
		// UpdateTime wraps 0.35 down to 0.05 and reports that it wrapped. A time already inside
		// the length is left alone and gives false.
		Assert.True(a.UpdateTime(ref t));
		Assert.Equal(0.05f, t, 4);
		Assert.False(a.UpdateTime(ref t));
		// Played once, a time past the end stays on the last frame and is clamped to the length
		// 0.3.
		a.loop = Ferr2D_LoopMode.Once;
		t = 0.35f;
		Assert.Equal(5, a.GetFrame(t));
		Assert.True(a.UpdateTime(ref t));
		Assert.Equal(0.3f, t, 4);
	}

	[Fact]
	public void MiniGameRunsFromHowToToBonusAndPaysOut()
	{
		string save = Play.Start("minigame");
		Main main = Main.GetSingle();
		MiniGameCtrl game = main.miniGame;
		Transform car = game.Car.transform, shadow = game.transform.parent;
		// The mini-game uses a half-size gray car clone. It is moved kinematically, and its shadow
		// sprite is a child of the car.
		Assert.Equal("GrayCar(Clone)", car.name);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), car.localScale);
		Assert.True(car.rigidbody2D.isKinematic);
		Assert.Equal(new Vector3(0.9f, 0.4381557f, 1), shadow.GetComponent<tk2dSprite>().scale);
		Assert.Equal(car, shadow.parent);
		Host.Wait(1.2f);
		Assert.Equal(Vector3.zero, game.howtoplay.position);
		Assert.Equal(Vector3.zero, car.position - new Vector3(0, 18, 0));
		// The first play records a flag in the save. The replay below uses it to skip the how-to.
		Assert.True(ES2.Exists("story.txt?tag=minigamefirst"));

		Host.Tap("learnOkButton");
		Assert.Equal(25, game.howtoplay.position.y);
		Host.Tilt(0.09f);
		// Steps at most 120 frames until the first coin sound plays.
		for (int i = 0; i < 120 && AudioController.Played.Count(id => id == "money") == 0; i++) Engine.Step();
		Assert.Contains(game.moneyList, c => c.GetComponent<MiniGameMoney>().money.transform.localScale == Vector3.zero);
		Host.Wait(4);
		// With a slight tilt of 0.09 the car holds y 18 at a speed of 50.
		Assert.Equal(new[] { 50f, 18f }, new[] { game.carSpeed, car.position.y });
		// A zombie was just hit: the spawn list holds no destroyed object, and its ragdoll flies 20 faster than the car.
		Assert.All(game.dollList, z => Assert.True(z));
		Doll doll = Object.FindObjectOfType<Doll>();
		// A hit ragdoll flies at the car's 50 plus 20.
		Assert.Equal(70, doll.bodyList[0].rigidbody2D.velocity.x);
		Assert.Null(doll.bodyList[1].GetComponent<HingeJoint2D>());
		Host.Tilt(1);
		Host.Wait(2);
		// Two seconds of full tilt take the car to y 42 going up, or to y 8 going down.
		Assert.Equal(42, car.position.y);
		Host.Tilt(-1);
		Host.Wait(2);
		Assert.Equal(new[] { 50f, 8f }, new[] { game.carSpeed, car.position.y });
		Host.Tilt(0);
		Host.Wait(16);
		// After 16 more seconds the run is over and the car has stopped.
		Assert.Equal(0, game.carSpeed);

		int coins = AudioController.Played.Count(id => id == "money"), zombies = AudioController.Played.Count(id => id == "zombiedead");
		Assert.True(coins > 0 && zombies > 0);
		// Each coin and each zombie pays 10.
		Assert.Equal(10 * (coins + zombies), game.money);
		Assert.True(game.eatPar.isPlaying);
		Assert.Equal(21, Engine.Objects().Count(o => o.GetComponent<MiniGameMoney>() != null));

		Host.Wait(1);
		Assert.Equal("Bonus:$" + Main.ReturnMoneytxt(game.money), game.bonustxt.Text);
		Assert.Equal(Vector3.zero, game.bonus.position);
		// The save starts the player with 4000. The bonus is added to that and written to the save
		// before the garage loads.
		int total = 4000 + game.money;
		Host.Tap("bonusOkButton");
		Host.Wait(3);
		Assert.Equal("carselect", Application.loadedLevelName);
		Assert.Equal(total, main.money);
		Assert.Equal(total, ES2.Load<int>("story.txt?tag=money"));
		Assert.Empty(Engine.errors);

		// Replayed from the save, the how-to is already out of the way (y 25), and the car is past
		// x 10 after 1.2 s.
		Play.Start("minigame", save);
		Host.Wait(1.2f);
		Assert.True(Main.GetSingle().miniGame.Car.transform.position.x > 10);
		Assert.Equal(25, Main.GetSingle().miniGame.howtoplay.position.y);
		Assert.Empty(Engine.errors);
	}

	static MiniGameCtrl RunMiniGame(float seconds)
	{
		Play.Start("minigame");
		Host.Tap("learnOkButton");
		Host.Wait(seconds);
		return Main.GetSingle().miniGame;
	}

	[Fact]
	public void CameraFollowCarFollowsTenBehind()
	{
		MiniGameCtrl game = RunMiniGame(3);
		// The camera sits on the car with a z offset of -10.
		Assert.Equal(game.Car.transform.position + new Vector3(0, 0, -10), Camera.main.transform.position);
		Assert.True(Camera.main.transform.position.x > 50);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CarMoveShadowControlFollowsAndStretches()
	{
		MiniGameCtrl game = RunMiniGame(3);
		Transform drop = GameObject.Find("dropShadow").transform;
		Assert.Null(drop.parent);
		// The drop shadow is not a child of the car: it is placed one unit below the car each
		// frame, with a projector aspect of 1.5.
		Assert.Equal(game.Car.transform.position + new Vector3(0, -1, 0), drop.position);
		Assert.Equal(1.5f, drop.GetComponent<Projector>().aspectRatio, 4);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CameraConfigSetsTheAspect()
	{
		RunMiniGame(0.1f);
		Assert.Equal(1.6666f, GameObject.Find("uiCamera").camera.aspect);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SetLayerSetsItsSortingLayer()
	{
		RunMiniGame(0.1f);
		Assert.Equal("bg", GameObject.Find("bg2").renderer.sortingLayerName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GtextShowsTheTilt()
	{
		RunMiniGame(0.1f);
		Host.Tilt(0.5f);
		// The tilt is shown as a Vector3 with one decimal per axis.
		Assert.Equal("(0.5, 0.0, 0.0)", GameObject.Find("tiltText").GetComponent<GUIText>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TextPositionControlPlacesItsEndsByTextLength()
	{
		MiniGameCtrl game = RunMiniGame(22);
		TextPositionControl ends = Object.FindObjectOfType<TextPositionControl>();
		// The two ends sit half the bonus text length out on either side. For example, 12
		// characters put them at -6 and 6.
		float half = game.bonustxt.Text.Length * 0.5f;
		Assert.Equal(new Vector3(-half, 0, 0), ends.leftGameObject.transform.localPosition);
		Assert.Equal(new Vector3(half, 0, 0), ends.rightGameObject.transform.localPosition);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BgItemsCtrlPlacesAndFlipsItsItems()
	{
		Play.Start("level1");
		BgItemsCtrl items = Object.FindObjectOfType<BgItemsCtrl>();
		// Four item slots each get an item at the slot's local position.
		Assert.Equal(new[] { 4, 4 }, new[] { items.useList.Count, items.positionList.Count });
		List<Vector3> spots = items.useList.Select(t => t.localPosition).ToList();
		Assert.Equal(spots, items.itemList.Select(i => i.transform.localPosition));
		// The number after the first four characters of the sprite name is 1 to 4. The size is 0.8
		// to 1.5 with x sometimes negative, which mirrors the item. Both orientations are expected
		// in level1.
		Assert.All(items.itemList, i => Assert.InRange(int.Parse(i.spriteName.Substring(4)), 1, 4));
		Assert.All(items.itemList, i => Assert.InRange(i.scale.y, 0.8f, 1.5f));
		Assert.All(items.itemList, i => Assert.Equal(i.scale.y, Mathf.Abs(i.scale.x)));
		Assert.Contains(items.itemList, i => i.scale.x < 0);
		Assert.Contains(items.itemList, i => i.scale.x > 0);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SpritDataRecordsAndRemovesItsCollider()
	{
		Play.Start("level1");
		SpritData[] parts = Engine.Objects().Select(o => o.GetComponent<SpritData>()).Where(p => p != null).ToArray();
		Assert.NotEmpty(parts);
		// Each part records a 0.3 by 0.3 box and has no collider left afterwards.
		Assert.All(parts, p => Assert.Equal(SpritData.Box, p.type));
		Assert.All(parts, p => Assert.Equal(new Vector2(0.3f, 0.3f), p.box.size));
		Assert.All(parts, p => Assert.Null(p.GetComponent<Collider2D>()));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WheelTurnsTheWheelSpritesByTheCarsSpeed()
	{
		Play.Start("level1");
		CarCtrl car = Main.GetSingle().gameRunctrl.car;
		Transform driven = car.wheels[0].transform, free = car.wheels[1].transform;
		car.rigidbody2D.velocity = new Vector2(6, 0);
		Engine.Step();
		// Per step, a wheel turns by speed divided by radius degrees, backwards. For example, a
		// speed of 6 with a radius of 0.5 gives 12, read back as 348.
		float turn = car.rigidbody2D.velocity.magnitude / free.GetComponent<wheel>().radius;
		Assert.Equal(360 - turn, free.localEulerAngles.z, 2);
		Assert.Equal(360 - turn, driven.localEulerAngles.z, 2);
		// Off the road the driven wheel turns only while the car accelerates.
		car.transform.parent.position += Vector3.up * 5;
		Engine.Step();
		float angle = driven.localEulerAngles.z;
		Engine.Step();
		Assert.Equal(angle, driven.localEulerAngles.z);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DecteWheelHitRoadPlaysHitroadOnAHardLanding()
	{
		Play.Start("level1");
		GameObject wheelBody = Main.GetSingle().gameRunctrl.car.wheelBodyList[0];
		Collider2D road = Kit.Obj("road").AddComponent<BoxCollider2D>();
		// A landing at -25 makes no sound and -35 plays "hitroad", so the threshold lies between
		// them.
		Physics2D.SendContact(wheelBody, "OnCollisionEnter2D", new Collision2D(road, new Vector2(0, -25)));
		Assert.DoesNotContain("hitroad", AudioController.Played);
		Physics2D.SendContact(wheelBody, "OnCollisionEnter2D", new Collision2D(road, new Vector2(0, -35)));
		Assert.Contains("hitroad", AudioController.Played);
		Assert.Empty(Engine.errors);
	}

	static Transform GarageCar(string name)
	{
		Play.Start("carselect");
		// The garage opens on GrayCar. Any other name here is reached with one tap to the right.
		if (name != "GrayCar") Host.Tap("rightButton");
		Host.Drag("cameraControl", 2);
		return Host.Find("stage/" + name).transform;
	}

	[Fact]
	public void WheelBindingKeepsGarageWheelsOnTheirHubs()
	{
		Transform car = GarageCar("RedCar");
		CarSelectSprite model = car.GetComponent<CarSelectSprite>();
		for (int i = 0; i < 2; i++)
		{
			// Each wheel is parented to its hub at local zero.
			Assert.Equal(car.Find("wheelHub" + (i + 1)), model.wheels[i].transform.parent);
			Assert.Equal(Vector3.zero, model.wheels[i].transform.localPosition);
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CarSelectSpriteWheelHangsAtItsSuspensionDistance()
	{
		Transform car = GarageCar("GrayCar");
		WheelCollider col = car.Find("wheelCollider2").GetComponent<WheelCollider>();
		// The hub hangs suspensionDistance straight below its wheel collider.
		Assert.Equal(col.transform.position - Vector3.up * col.suspensionDistance, car.Find("wheelHub2").position);
		Assert.Equal(22000, col.suspensionSpring.spring);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TendonStretchesBetweenItsEnds()
	{
		Transform car = GarageCar("GrayCar");
		Tendon tendon = car.Find("tendon1").GetComponent<Tendon>();
		Vector3 hub = car.Find("wheelHub1").position, from = tendon.transform.position;
		Assert.Equal(car.TransformPoint(tendon.anchor1), from);
		// The tendon starts at anchor1 in car space. Its x scale is half the distance to hub 1,
		// and its right axis points at the hub.
		Assert.Equal(0.5f * Vector2.Distance(from, hub), tendon.transform.localScale.x, 4);
		Assert.Equal((hub - from).normalized, tendon.transform.right);
		Assert.Empty(Engine.errors);
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	static GameRunCtrl Run { get { return Main.GetSingle().gameRunctrl; } }
	static CarCtrl Car { get { return Run.car; } }

	/// <summary>Every live object of that name, active or hidden, in x order.</summary>
	static List<GameObject> All(string name) { return Engine.Objects().Where(g => g.name == name).OrderBy(g => g.transform.position.x).ToList(); }
	static GameObject One(string name) { return All(name).FirstOrDefault(); }

	/// <summary>Level 1 with the car's data changed first, as the garage would leave it.</summary>
	static void Level(Action<CarData> equip = null, int car = 0)
	{
		Play.Start("level1");
		if (equip == null) return;
		Main.GetSingle().nowcarData.carName = Prefabs.CarNames[car];
		equip(Main.GetSingle().nowcarData);
		Application.LoadLevel("level1");
		Engine.Step();
		Engine.Step();
	}

	/// <summary>The road carries the car along x at that speed until it is past x.</summary>
	static void DriveTo(float x, float speed = 20)
	{
		for (int i = 0; i < 3000 && Car.transform.position.x < x; i++)
		{
			Car.rigidbody2D.velocity = new Vector2(speed, 0);
			Engine.Step();
		}
	}

	static void DriveUntil(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++) DriveTo(Car.transform.position.x + 0.1f);
	}

	[Fact]
	public void BoxesShowNearTheCarAndBreakIntoPieces()
	{
		// Zombies tag themselves "Box": hidden on the second physics step, then shown one a step.
		Level();
		Engine.Step();
		Engine.Step();
		string[] near = { "zombie", "chaseZombie", "roofZombie" };
		for (int i = 0; i < near.Length; i++, Engine.Step()) Assert.Equal(i + 1, near.Count(n => One(n).activeSelf));

		List<GameObject> boxes = All("box");
		Assert.Equal(10, boxes.Count);
		Assert.All(boxes, b => Assert.False(b.activeSelf));
		DriveTo(80);
		Assert.True(boxes[1].activeSelf);
		Assert.False(boxes[9].activeSelf);
		DriveTo(90);
		Assert.All(boxes, b => Assert.True(b.activeSelf));

		foreach (GameObject b in boxes.Skip(1)) b.GetComponent<BoxControl>().Explode(new Vector2(-1, 0), 80);
		Assert.Equal(108, Run.breakBoxlist.Count);
		Assert.Contains("boxbreak", AudioController.Played);
		Host.Wait(0.05f);
		Assert.Equal(100, Run.breakBoxlist.Count);
		Assert.Equal(100, Engine.Objects().Count(g => g.name.StartsWith("piece") && g.transform.parent.name == "obstacles"));
		Assert.Single(All("box"));
		Assert.True(Run.breakBoxlist[0].GetComponent<Rigidbody2D>().velocity.x < -20);
		Host.Wait(2.5f);
		Assert.Empty(Run.breakBoxlist);
		Assert.Equal(0, Engine.Objects().Count(g => g.name.StartsWith("piece") && g.transform.parent.name == "obstacles"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ZombiesWalkDieAndChase()
	{
		Level();
		Host.Wait(0.2f);
		Zombie walker = One("zombie").GetComponent<Zombie>();
		Assert.Equal(-10, walker.rigidbody2D.velocity.x);
		Assert.True(One("standZombie").rigidbody2D.isKinematic);

		// The car at 10 meets the walker and loses mass ratio (1 / 5) times subSpeed (10).
		Car.rigidbody2D.velocity = new Vector2(10, 0);
		float before = 0;
		while (walker)
		{
			before = Car.rigidbody2D.velocity.x;
			Engine.Step();
		}
		Assert.InRange(Car.rigidbody2D.velocity.x, before - 2.1f, before - 1.9f);
		Assert.Equal(1, Run.monsterKill);
		Assert.Single(All("zombieDoll(Clone)"), d => d.activeSelf);
		Assert.Contains("zombiedead", AudioController.Played);

		// Within 50 the stand zombie is let go; off its ledge (the stand-in has no gravity) it falls
		// faster than 10 and breaks.
		DriveTo(30);
		Zombie stand = One("standZombie").GetComponent<Zombie>();
		Assert.False(stand.rigidbody2D.isKinematic);
		stand.rigidbody2D.velocity = new Vector2(0, -12);
		Host.Wait(0.05f);
		Assert.False(stand);
		Assert.Equal(2, All("zombieDoll(Clone)").Count(d => d.activeSelf));

		// The roof walker passes over the car and is removed 35 behind the camera with its doll.
		Zombie chaser = One("chaseZombie").GetComponent<Zombie>();
		Zombie roof = One("roofZombie").GetComponent<Zombie>();
		Doll roofDoll = roof.dolll;
		DriveTo(70);
		Assert.False(roof);
		Assert.False(roofDoll);
		Assert.Equal(-1000000, chaser.transform.position.y);
		DriveTo(74);
		Assert.InRange(chaser.transform.position.y, -1, 1);
		Assert.Equal(20 + chaser.chaseSpeed, chaser.rigidbody2D.velocity.x, 1);
		DriveUntil(() => chaser.type == Zombie.jump);
		Assert.True(chaser.rigidbody2D.velocity.y > 0);

		// Gravity would bring the jump down onto the car; the stand-in has none, so it is aimed there.
		Doll doll = chaser.dolll;
		chaser.rigidbody2D.velocity = Car.rigidbody2D.velocity + (Vector2)(Car.transform.position + Vector3.up - chaser.transform.position) / 0.3f;
		DriveTo(Car.transform.position.x + 6);
		Assert.False(chaser);
		Connector link = doll.GetComponentInChildren<Connector>();
		Assert.Same(Car.rigidbody2D, link.carhinge.connectedBody);
		Assert.Same(doll.fixBodyList[0].rigidbody2D, link.zombiehinge.connectedBody);
		Assert.InRange(link.carhinge.connectedAnchor.magnitude, 0, 5);
		Assert.InRange(doll.bodyList[1].GetComponent<JointCtrl>().sameSpeedWitchCar, 0.01f, 0.5f);

		// The connector lets go after 6 to 15 seconds.
		float start = Time.time;
		for (int i = 0; i < 40 && link; i++) Host.Wait(0.5f);
		Assert.InRange(Time.time - start, 6, 15.6f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ZombieControlsWalkBreakAndChase()
	{
		Level();
		Host.Wait(0.2f);
		ZombieControl walker = One("zombie3d").GetComponent<ZombieControl>();
		Assert.Equal(LayerCtrl.zombieBodyLayerIndex, walker.gameObject.layer);
		Assert.Equal(-10, walker.rigidbody2D.velocity.x);
		Assert.Equal("run", walker.zombieAnimatorControl.animator.currentState);
		Texture skin = walker.zombieMaterials[0].mainTexture;
		Assert.Same(skin, walker.skinned.materials[0].mainTexture);
		DollControl doll = walker.zombieDoll;
		Assert.Same(skin, doll.bodyList[0].renderer.materials[0].mainTexture);
		Assert.False(doll.isUse);

		// Both walkers reach the slow car: each hit would take 2 off its speed, but never below 0.
		Car.rigidbody2D.velocity = new Vector2(1, 0);
		while (walker) Engine.Step();
		Assert.Equal(0, Car.rigidbody2D.velocity.x);
		Assert.Equal(2, Run.monsterKill);
		Assert.True(doll.isUse);
		Assert.Equal(walker.transform.position.x, doll.bodyList[0].transform.position.x, 1);
		Assert.All(doll.bodyJointList, j => Assert.True(j.breakOver));

		// A stand zombie falling off its roof faster than 10 bursts apart.
		DriveTo(40);
		ZombieControl stand = One("roofZombie3d").GetComponent<ZombieControl>();
		DollControl standDoll = stand.zombieDoll;
		Assert.False(stand.rigidbody2D.isKinematic);
		stand.rigidbody2D.velocity = new Vector2(0, -12);
		Host.Wait(0.05f);
		Assert.False(stand);
		Assert.True(standDoll.isUse);
		Assert.All(standDoll.bodyJointList, j => Assert.False(j.bodyHingeJoint));

		// The other stand zombie, untouched, is removed 40 behind the camera with its unused doll.
		ZombieControl left = One("standZombie3d").GetComponent<ZombieControl>();
		DollControl leftDoll = left.zombieDoll;
		ZombieControl chaser = One("chaseZombie3d").GetComponent<ZombieControl>();
		DriveTo(110);
		Assert.False(left);
		Assert.False(leftDoll);
		Assert.Equal(-1000000, chaser.transform.position.y);
		DriveTo(118);
		Assert.InRange(chaser.transform.position.y, -1, 1);
		Assert.Equal(20 + chaser.chaseSpeed, chaser.rigidbody2D.velocity.x, 1);
		DriveUntil(() => chaser.type == ZombieControl.jump);
		Assert.True(chaser.rigidbody2D.velocity.y > 0);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RagdollPartsBreakSettleAndGo()
	{
		// The walker meets the standing car: its doll takes its place.
		Level();
		Zombie walker = One("zombie").GetComponent<Zombie>();
		Doll doll = walker.dolll;
		for (int i = 0; i < 600 && walker; i++) Engine.Step();

		// A contact under breakSpeed (20) keeps the joint, a harder one breaks it; a road contact
		// moves the part to the road layer at once.
		GameObject part = doll.bodyList[0];
		Collider2D carBody = Car.collider2D, road = One("road").collider2D;
		Physics2D.SendContact(part, "OnCollisionStay2D", new Collision2D(carBody, new Vector2(15, 0)));
		Host.Wait(0.05f);
		Assert.True(part.GetComponent<HingeJoint2D>());
		Physics2D.SendContact(part, "OnCollisionStay2D", new Collision2D(carBody, new Vector2(25, 0)));
		Host.Wait(0.05f);
		Assert.False(part.GetComponent<HingeJoint2D>());
		Assert.True(part.GetComponent<JointCtrl>().breakOver);
		Physics2D.SendContact(doll.bodyList[1], "OnCollisionStay2D", new Collision2D(road, new Vector2(1, 0)));
		Assert.Equal(LayerCtrl.roadLayerIndex, doll.bodyList[1].layer);
		Assert.Equal(0, doll.bodyList[2].layer);
		// The doll settles after its crashOverTime (1 s): every part on the road layer.
		Host.Wait(1);
		Assert.All(doll.bodyList, b => Assert.Equal(LayerCtrl.roadLayerIndex, b.layer));

		// The 3D walker meets the car: its parts break off, bleed and drop to layer 10.
		ZombieControl walker3d = One("zombie3d").GetComponent<ZombieControl>();
		DollControl doll3d = walker3d.zombieDoll;
		DriveUntil(() => !walker3d);
		Assert.All(doll3d.bodyJointList, j => Assert.False(j.bodyHingeJoint));
		Assert.All(doll3d.bodyJointList, j => Assert.True(j.bloodyParticls[0].emit));
		JointControl bone = doll3d.bodyJointList[0];
		Physics2D.SendContact(bone.gameObject, "OnCollisionEnter", new Collision { gameObject = One("road") });
		Host.Wait(0.05f);
		Assert.Equal(10, bone.gameObject.layer);
		Assert.Equal(0, doll3d.bodyList[1].layer);
		Host.Wait(2);
		Assert.All(doll3d.bodyList, b => Assert.Equal(10, b.layer));

		// Behind the camera the parts go (29 for a Doll, 40 for a DollControl), then the dolls.
		DriveTo(100);
		Assert.All(doll.bodyList, b => Assert.False(b));
		Assert.False(doll);
		Assert.All(doll3d.bodyList, b => Assert.False(b));
		Assert.False(doll3d);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CansExplodeOnceAndChain()
	{
		Level();
		DriveTo(140);
		List<DangerCan> cans = All("dangercan").Select(g => g.GetComponent<DangerCan>()).ToList();
		DangerCan can = cans[0], next = cans[1], rolling = cans[2];
		ZombieControl zombie = One("roofZombie3d").GetComponent<ZombieControl>();
		DollControl doll = zombie.zombieDoll;
		GameObject box = One("box");
		Assert.Equal(new[] { zombie.gameObject, next.gameObject, box }.OrderBy(g => g.name), can.explodeList.OrderBy(g => g.name));

		// A soft hit, or a hard one from the road (layer 11), leaves it; a hard hit sets it off.
		Collider2D carBody = Car.collider2D, road = One("road").collider2D;
		Physics2D.SendContact(can.gameObject, "OnCollisionEnter2D", new Collision2D(carBody, new Vector2(-9, 0)));
		Physics2D.SendContact(can.gameObject, "OnCollisionEnter2D", new Collision2D(road, new Vector2(0, -30)));
		Assert.False(can.exploder.exploded);
		Physics2D.SendContact(can.gameObject, "OnCollisionEnter2D", new Collision2D(carBody, new Vector2(-12, 0)));
		Assert.True(can.exploder.exploded);
		Assert.True(can.explodEffect.activeInHierarchy);
		Assert.Contains("explo", AudioController.Played);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(Vector3.zero, can.transform.localScale);
		Physics2D.SendContact(can.gameObject, "OnCollisionEnter2D", new Collision2D(carBody, new Vector2(-12, 0)));

		// The blast list: the zombie is thrown to its side (left), the other can goes off, the box breaks.
		Host.Wait(0.5f);
		Assert.False(zombie);
		Assert.True(doll.isUse);
		Assert.All(doll.bodyList.Take(5), b => Assert.InRange(b.rigidbody.velocity.x, -11, -10));
		Assert.True(next.exploder.exploded);
		Assert.Equal(1, can.exploder.explodeCount);
		Assert.False(box);
		Assert.Equal(6, Run.breakBoxlist.Count);
		Assert.False(can);
		Assert.False(next);

		// The rolling can is pushed toward the car once it is within 30.
		Assert.Equal(Vector2.zero, rolling.rigidbody2D.velocity);
		DriveTo(160);
		Assert.Equal(-6, rolling.rigidbody2D.velocity.x);
		Assert.NotEqual(Quaternion.identity, rolling.transform.rotation);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GunShootsTheNearerTargetWhileAmmoLasts()
	{
		Level(c => { c.gunEquip = true; c.firstGun = 8; c.nowgunLevel = 0; });
		Host.Tap("howToPlayOk");
		GunCtrl gun = Car.gun.GetComponent<GunCtrl>();
		ParticleSystem fire = gun.fireEffectSystem;
		Assert.Equal(8, Car.gunNumber);
		Host.Hold("shootButton");
		Assert.Equal(7, Car.gunNumber);
		Assert.NotNull(Host.Find("gunMissText"));
		Assert.Equal(10, fire.emitted);
		Assert.Contains("shot1", AudioController.Played);
		Host.Wait(0.4f);
		Assert.Equal(7, Car.gunNumber);
		Host.Wait(0.2f);
		Assert.Equal(6, Car.gunNumber);

		// The 3D walker comes into range and is shot: one part flung at 30 to 50.
		ZombieControl walker = One("zombie3d").GetComponent<ZombieControl>();
		DollControl doll = walker.zombieDoll;
		DriveUntil(() => !walker);
		Assert.Single(doll.bodyList, b => b.rigidbody.velocity.x >= 30);
		Host.Release("shootButton");
		int ammo = Car.gunNumber;
		Host.Wait(1);
		Assert.Equal(ammo, Car.gunNumber);

		// Zombie (x 150) and can (x 155) both in range: the zombie first, then the can.
		ZombieControl zombie = One("roofZombie3d").GetComponent<ZombieControl>();
		DangerCan can = One("dangercan").GetComponent<DangerCan>();
		DriveTo(138);
		Assert.Equal(new[] { zombie }, gun.zombies);
		Assert.Same(can, gun.oilCan[0]);
		Host.Hold("shootButton");
		Assert.False(zombie);
		Assert.False(can.exploder.exploded);
		gun.gunIndex = 5;	// as gun 5 is set up: a second burst half a recoil later
		int emitted = fire.emitted;
		Host.Wait(0.5f);
		Assert.True(can.exploder.exploded);
		Host.Wait(0.3f);
		Assert.Equal(emitted + 20, fire.emitted);

		// Fire goes on until the ammo is spent.
		Host.Wait(2);
		Assert.Equal(0, Car.gunNumber);
		emitted = fire.emitted;
		Host.Wait(1);
		Assert.Equal(emitted, fire.emitted);
		Assert.Empty(Engine.errors);
	}

	static GameObject Rocket() { return Engine.Objects().LastOrDefault(g => g.name == "rocket(Clone)"); }

	[Fact]
	public void RocketLauncherAndNosFlames()
	{
		Level(c => { c.gunEquip = true; c.boostEquip = true; }, 1);
		Host.Tap("howToPlayOk");
		int ammo = Car.gunNumber;
		Assert.NotNull(Car.gun.GetComponent<GunCtrl2>());

		// The walker enters the launcher's range: a rocket at the car's speed plus (30, 5).
		GameObject rocket = null;
		Transform target = One("zombie").transform;
		DriveUntil(() => (rocket = Rocket()) != null);
		Assert.Equal(Car.rigidbody2D.velocity + new Vector2(30, 5), rocket.rigidbody2D.velocity);
		Assert.Equal(ammo - 1, Car.gunNumber);
		// It starts at the launcher's mouth, hits the walker and goes off there.
		Assert.InRange(Vector3.Distance(Car.gun.transform.position, rocket.transform.position), 0, 1);
		DriveUntil(() => !rocket);
		Assert.InRange(Vector3.Distance(target.position, rocket.transform.position), 0, 5);
		Assert.True(All("dangercan").Exists(g => g.GetComponent<DangerCan>().exploder.exploded));
		Assert.Contains("explo", AudioController.Played);

		// The 3D walker enters too, within the delay (1 s): no second rocket until later.
		Transform walker = One("zombie3d").transform;
		DriveUntil(() => walker.position.x - Car.transform.position.x < 16);
		Host.Wait(0.2f);
		Assert.Null(Rocket());
		DriveUntil(() => (rocket = Rocket()) != null);
		Assert.Equal(ammo - 2, Car.gunNumber);
		Physics2D.SendContact(rocket, "OnCollisionEnter2D", new Collision2D(One("road").collider2D, new Vector2(-40, -5)));
		DangerCan blast = rocket.GetComponent<RocketCtrl>().danger;
		Assert.True(blast.exploder.exploded);
		Host.Wait(0.05f);
		Assert.False(rocket);
		Host.Wait(1.5f);

		// NosCtrl2: the flames show and flicker while boost is held, and hide when it is let go or used up.
		Transform[] flames = Car.nos.GetComponent<NosCtrl2>().anitaget;
		Assert.Equal(0, flames[0].localScale.x);
		Host.Hold("boostButton");
		Host.Wait(0.1f);
		Assert.InRange(flames[0].localScale.x, 0.5f, 1);
		Host.Release("boostButton");
		Host.Wait(0.05f);
		Assert.Equal(0, flames[1].localScale.x);
		Host.Hold("boostButton");
		Host.Wait(0.05f);
		Assert.NotEqual(0, flames[1].localScale.x);
		Host.Wait(Car.boostTime + 0.5f);
		Assert.Equal(0, flames[1].localScale.x);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SawBloodiesSpinsAndNosPlays()
	{
		Level(c => { c.weaponEquip = true; c.nowweaponLevel = 0; c.boostEquip = true; });
		Host.Tap("howToPlayOk");
		SawCtrl saw = Car.sawCtrl;
		Assert.Equal(1, Car.sawLevel);
		Assert.Equal(13, saw.gameObject.layer);
		Transform gear = saw.gear[0].transform, blade = saw.GetComponent<SawAniCtrl1>().saw;
		Saw belt = One("sawBelt").GetComponent<Saw>();
		Host.Wait(0.5f);
		Assert.NotEqual(Quaternion.identity, gear.localRotation);
		Assert.NotEqual(Quaternion.identity, blade.localRotation);
		Assert.True(belt.im.mainTextureOffset.x > 0);

		// The 2D walker meets the saw: the car loses 0.4 of the car hit's 2, the saw gets 0.5 blood.
		Zombie walker = One("zombie").GetComponent<Zombie>();
		Car.rigidbody2D.velocity = new Vector2(10, 0);
		float before = 0;
		while (walker)
		{
			before = Car.rigidbody2D.velocity.x;
			Engine.Step();
		}
		Assert.InRange(Car.rigidbody2D.velocity.x, before - 0.85f, before - 0.75f);
		Assert.Equal(0.5f, saw.bloodalpha, 2);
		Host.Wait(0.05f);
		Assert.Equal(saw.bloodalpha, saw.blood[0].renderer.sharedMaterial.GetFloat("_a"));
		// Two more saw kills: the blood goes up to 1, no more, then fades at 0.1 a second.
		DriveUntil(() => !One("zombie3d"));
		Assert.InRange(saw.bloodalpha, 0.9f, 0.99f);
		DriveUntil(() => !One("standZombie"));
		Assert.Equal(1, saw.bloodalpha);
		Host.Wait(1);
		Assert.Equal(0.9f, saw.bloodalpha, 2);

		// NosCtrl1 plays its particles while boost is held.
		ParticleSystem nos = Car.nos.GetComponent<NosCtrl1>().par;
		Assert.False(nos.isPlaying);
		Host.Hold("boostButton");
		Host.Wait(0.05f);
		Assert.True(nos.isPlaying);
		Host.Release("boostButton");
		Host.Wait(0.05f);
		Assert.False(nos.isPlaying);
		Assert.Empty(Engine.errors);

		// A saw a level up (weapon level 1) is built as well, and keeps a tenth of the car hit's 2.
		Level(c => { c.weaponEquip = true; c.nowweaponLevel = 1; });
		Host.Tap("howToPlayOk");
		Assert.Equal(2, Car.sawLevel);
		Assert.NotNull(Car.sawCtrl);
		walker = One("zombie").GetComponent<Zombie>();
		Car.rigidbody2D.velocity = new Vector2(10, 0);
		while (walker)
		{
			before = Car.rigidbody2D.velocity.x;
			Engine.Step();
		}
		Assert.InRange(Car.rigidbody2D.velocity.x, before - 0.25f, before - 0.15f);
		Assert.Equal(0.5f, Car.sawCtrl.bloodalpha, 2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ViewObjectsGoBehindTheCarUntilAWin()
	{
		Level();
		Host.Tap("howToPlayOk");
		Host.Tap("accelerateButton");
		Assert.Equal(GameRunCtrl.run, Run.gameState);
		GameObject sign50 = One("roadSign50"), sign100 = One("roadSign100"), sign150 = One("roadSign150");
		Assert.Same(One("Scenery").transform, sign50.transform.parent);
		DriveTo(149);
		Assert.True(sign50);
		DriveTo(151);
		Assert.False(sign50);
		Assert.True(sign100);
		DriveTo(225);
		Assert.Equal(GameRunCtrl.win, Run.gameState);
		DriveTo(255);
		Assert.True(sign150);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ExplosionForceAndPieceRotation()
	{
		Level();
		Rigidbody2D box = One("box").rigidbody2D;
		Vector3 at = box.transform.position;
		// Mass 4, one physics step (0.02 s): a force of F adds F / 200 to the speed.
		box.AddExplosionForce(100, at - new Vector3(5, 0, 0), 10);
		Assert.Equal(0.25f, box.velocity.x, 4);
		box.velocity = Vector2.zero;
		box.AddExplosionForce(100, at + new Vector3(0, 5, 0), 10, 2.5f);
		Assert.Equal(new Vector2(0, -0.25f + 0.375f), box.velocity);

		BreakCtrl b = box.GetComponent<BreakCtrl>();
		Vector2 r = b.rotate(new Vector2(2, 1), Mathf.PI / 2);
		Assert.Equal(-1, r.x, 4);
		Assert.Equal(2, r.y, 4);
	}
}

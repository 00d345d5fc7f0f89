// The cars: "Car/<name>/<name>" with its "Saw", "Gun" and "Nos" parts.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>
		/// Registers four paths for each name in CarNames (body, saw, gun and boost), so three
		/// names give twelve prefabs, for example "Car/RedCar/RedCar" and "Car/RedCar/Nos".
		/// </summary>
		static void RegisterCars()
		{
			for (int i = 0; i < CarNames.Length; i++)
			{
				// A C# for loop has one i for all passes, so the lambdas capture the copy k;
				// capturing i would leave every lambda seeing CarNames.Length and indexing past
				// the end.
				int k = i;
				string n = CarNames[i];
				Engine.RegisterPrefab("Car/" + n + "/" + n, () => Car(k));
				Engine.RegisterPrefab("Car/" + n + "/Saw", Saw);
				// Index 1, RedCar, is the only car whose gun path builds RocketGun; the cast makes
				// both branches of the conditional a Func<GameObject>.
				Engine.RegisterPrefab("Car/" + n + "/Gun", k == 1 ? (System.Func<GameObject>)RocketGun : Gun);
				Engine.RegisterPrefab("Car/" + n + "/Nos", () => Nos(k));
			}
		}

		static GameObject Car(int i)
		{
			string n = CarNames[i];
			GameObject go = new GameObject(n);
			go.layer = 8;
			// Mass and both speed caps grow with the index: GrayCar gets 5, 20 and 30, RedCar 6,
			// 24 and 34, and GoldCar 7, 28 and 38.
			go.AddComponent<Rigidbody2D>().mass = 5 + i;
			go.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.5f);
			CarCtrl car = go.AddComponent<CarCtrl>();
			car.CarName = n;
			car.wheels = new[] { Wheel("wheelBack", go.transform, -1.4f), Wheel("wheelFront", go.transform, 1.4f) };
			// The flags match wheels by position: the back wheel is always in use and the front
			// one only for an index above 0, so GrayCar's front wheel is flagged off.
			car.wheeluse = new List<bool> { true, i > 0 };
			car.suspensions = new List<HingeJoint2D>();
			car.wheelBodyList = new List<GameObject>();
			car.wheelDectes = new List<DecteWheelHitRoad>();
			car.motoaudio = Kit.Obj("engine", go.transform).AddComponent<AudioSource>();
			car.motoaudio.clip = new AudioClip("engine", 2);
			car.motoaudio.loop = true;
			// Mount points are local to the body: the saw 2.4 ahead and 0.3 down, the gun 1.1 up
			// and the booster 2.2 behind.
			car.sawPosition = Kit.Obj("sawPosition", go.transform, 2.4f, -0.3f).transform;
			car.gunPosition = Kit.Obj("gunPosition", go.transform, 0, 1.1f).transform;
			car.boosterPosition = Kit.Obj("boosterPosition", go.transform, -2.2f, 0).transform;
			car.cameraAnchor = new Vector2(8, 3);
			car.maxSpeed = 20 + 4 * i;
			car.boostMaxSpeed = 30 + 4 * i;
			car.boostAddSpeed = 100;
			car.wheelMass = 1;
			car.suspensionMass = 0.5f;
			car.dampingRatio = 0.3f;
			car.yOffet = -0.3f;
			return go;
		}

		/// <summary>
		/// Each wheel hangs 0.8 below the body's origin at its x (-1.4 at the back, 1.4 in front)
		/// and is scaled 1.2 in x and y.
		/// </summary>
		static GameObject Wheel(string name, Transform car, float x)
		{
			GameObject w = Kit.Obj(name, car, x, -0.8f);
			w.AddComponent<tk2dSprite>();
			w.transform.localScale = new Vector3(1.2f, 1.2f, 1);
			return w;
		}

		static GameObject Saw()
		{
			GameObject go = new GameObject("Saw");
			go.layer = 13;
			go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			SawCtrl saw = go.AddComponent<SawCtrl>();
			saw.blood = new[] { Kit.Obj("blood", go.transform) };
			saw.blood[0].AddComponent<MeshRenderer>();
			saw.gear = new[] { Kit.Obj("gear", go.transform) };
			go.AddComponent<SawAniCtrl1>().saw = Kit.Obj("blade", go.transform).transform;
			return go;
		}

		/// <summary>
		/// The trigger box is 16 by 6 and centred 8 ahead, so it spans local x 0 to 16 in front of
		/// the mount.
		/// </summary>
		static GameObject Gun()
		{
			GameObject go = new GameObject("Gun");
			BoxCollider2D range = go.AddComponent<BoxCollider2D>();
			range.isTrigger = true;
			range.size = new Vector2(16, 6);
			range.center = new Vector2(8, 0);
			Kit.Fill(go.AddComponent<GunCtrl>());
			return go;
		}

		static GameObject RocketGun()
		{
			GameObject go = new GameObject("Gun");
			BoxCollider2D range = go.AddComponent<BoxCollider2D>();
			range.isTrigger = true;
			range.size = new Vector2(16, 6);
			range.center = new Vector2(8, 0);
			GunCtrl2 gun = go.AddComponent<GunCtrl2>();
			// The launcher's art is at a twentieth of the gun's scale: the loader's firing pose lands at its mouth.
			Transform launcher = Kit.Obj("launcher", go.transform).transform;
			launcher.localScale = new Vector3(0.05f, 0.05f, 1);
			gun.loadTran = Kit.Obj("loader", launcher).transform;
			// The rocket is a separate root object, not under the gun; the gun holds it in its
			// rocket field, and it has gravity scale 0.
			GameObject rocket = new GameObject("rocket");
			rocket.layer = 12;
			rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
			rocket.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.3f);
			RocketCtrl r = rocket.AddComponent<RocketCtrl>();
			GameObject head = Kit.Obj("gun", rocket.transform, 0.5f);
			head.layer = 12;
			head.AddComponent<BoxCollider2D>().isTrigger = true;
			GameObject can = Kit.Obj("dangercan", rocket.transform);
			can.layer = 12;
			r.danger = Kit.Fill(can.AddComponent<DangerCan>());
			gun.rocket = rocket;
			return go;
		}

		static GameObject Nos(int i)
		{
			GameObject go = new GameObject("Nos");
			// Index 1 gets NosCtrl2 with two flame transforms, the second 0.3 higher; the other
			// cars get NosCtrl1 with blank fields from Kit.Fill.
			if (i == 1) go.AddComponent<NosCtrl2>().anitaget = new[] { Kit.Obj("flame1", go.transform).transform, Kit.Obj("flame2", go.transform, 0, 0.3f).transform };
			else Kit.Fill(go.AddComponent<NosCtrl1>());
			return go;
		}
	}
}

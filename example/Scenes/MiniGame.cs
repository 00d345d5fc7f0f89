// The bonus mini-game, "minigame": the car runs right through coins and zombies.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void MiniGame()
		{
			// Started by name: Main wakes after the build, with car 0's data as the garage loads it.
			Main main = Main._main ? Main._main : ((GameObject)Object.Instantiate(Resources.Load("Main"))).GetComponent<Main>();
			// Car 0 is loaded only when no car data is set yet, so a car already chosen is kept.
			if (main.nowcarData == null)
			{
				main.nowcarData = GarageCar(0);
				main.nowcarData.LoadData();
			}
			// A second camera at z -20 serves as the UI root: HowToPlay, Bonus and the tilt text
			// hang under it.
			Camera ui = Kit.Obj("uiCamera", null, 0, 0, -20).AddComponent<Camera>();
			ui.gameObject.AddComponent<CameraConfig>();
			Transform uiRoot = ui.transform;

			// The shadow object is the car's root: the controller, drop shadow, eat particles and
			// motor sound are its children, and the main camera follows it.
			GameObject shadow = Kit.Obj("carShadow", null, 0, 18);
			shadow.AddComponent<tk2dSprite>();
			MiniGameCtrl ctrl = Kit.Obj("MiniGameCtrl", shadow.transform).AddComponent<MiniGameCtrl>();
			Camera cam = Kit.MainCamera();
			cam.gameObject.AddComponent<CameraFollowCar>().target = shadow.transform;
			CarMoveShadowControl drop = Kit.Obj("dropShadow", shadow.transform, 0, -1).AddComponent<CarMoveShadowControl>();
			drop.target = shadow;
			drop.shadowProjector = drop.gameObject.AddComponent<Projector>();
			drop.rotationLimitLength = new Vector2(1, 0.5f);
			ctrl.shadowscale = new List<float> { 0.9f, 1.1f, 1.3f };
			ctrl.howmach = 10;
			ctrl.howtoplay = Kit.Obj("HowToPlay", uiRoot).transform;
			ctrl.learnokButton = Kit.Button("learnOkButton", ctrl.howtoplay);
			ctrl.bonus = Kit.Obj("Bonus", uiRoot).transform;
			ctrl.okButton = Kit.Button("bonusOkButton", ctrl.bonus, 0, -2);
			ctrl.bonustxt = Kit.Text("bonusText", ctrl.bonus);
			ctrl.bonustxt.Size = 0.5f;
			// The ends control is bound to the same text mesh as bonustxt.
			TextPositionControl ends = Kit.Add<TextPositionControl>("bonusTextEnds", ctrl.bonus);
			ends.textMesh = ctrl.bonustxt;
			ctrl.eatPar = Particles("eatEffect", shadow.transform);
			// Parented to the main camera, so the board moves with the view.
			ctrl.board = Kit.Obj("board", cam.transform, 8, 0, 10);
			for (int i = 0; i < 3; i++)
			{
				// The three backgrounds have no parent and their first numbers are 0, 30 and 60.
				GameObject bg = Kit.Obj("bg" + (i + 1), null, i * 30);
				bg.AddComponent<tk2dSprite>();
				bg.AddComponent<SetLayer>();
				ctrl.bg.Add(bg);
			}
			// The coin and zombie prefabs come from the builders below through Prefab.
			ctrl.pre = Prefab("MiniGame/Money", MiniGameCoin);
			ctrl.firstpre = Prefab("MiniGame/Zombie", MiniGameZombieTemplate);
			ctrl.motoSound = Kit.Obj("motoSound", shadow.transform).AddComponent<AudioSource>();
			ctrl.motoSound.clip = new AudioClip("moto", 2);
			ctrl.motoSound.loop = true;
			Kit.Obj("tiltText", uiRoot).AddComponent<GUIText>().gameObject.AddComponent<Gtext>();
		}

		/// <summary>A prefab made for this scene, loaded as the scripts' inspector would hand it over.</summary>
		static GameObject Prefab(string path, System.Func<GameObject> build)
		{
			// The builder is registered under the path before that same path is loaded.
			Engine.RegisterPrefab(path, build);
			return (GameObject)Resources.Load(path);
		}

		static ParticleSystem Particles(string name, Transform parent)
		{
			GameObject go = Kit.Obj(name, parent);
			// The MeshRenderer goes on before the ParticleSystem.
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<ParticleSystem>();
		}

		static GameObject MiniGameCoin()
		{
			GameObject go = new GameObject("Money");
			// Zero gravity keeps the coin from falling, and the trigger collider reports overlaps
			// without pushing the car.
			go.AddComponent<Rigidbody2D>().gravityScale = 0;
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			go.AddComponent<MiniGameMoney>().money = Kit.Obj("coin", go.transform);
			go.GetComponent<MiniGameMoney>().money.AddComponent<tk2dSprite>();
			return go;
		}

		static GameObject MiniGameZombieTemplate()
		{
			// An empty root: the zombie parents its ragdoll to it when hit.
			GameObject root = new GameObject("zombie"), go = Kit.Obj("body", root.transform);
			go.AddComponent<Rigidbody2D>().gravityScale = 0;
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			MiniGameZombie z = go.AddComponent<MiniGameZombie>();
			z.ani = go.AddComponent<Animator>();
			z.shadow = Kit.Obj("shadow", go.transform, 0, -1).AddComponent<tk2dSprite>();
			// Each build of the zombie registers and loads the doll prefab again.
			z.doll = Prefab("MiniGame/Doll", MiniGameDoll);
			return root;
		}

		static GameObject MiniGameDoll()
		{
			GameObject go = new GameObject("doll");
			Doll doll = go.AddComponent<Doll>();
			string[] parts = { "root", "head", "arm", "leg" };
			doll.bodyList = new GameObject[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				// The second number grows by 0.3 per part: 0, 0.3, 0.6 and 0.9.
				GameObject part = Kit.Obj(parts[i], go.transform, 0, i * 0.3f);
				part.AddComponent<Rigidbody2D>();
				part.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
				// Only later parts hinge, to the root part's body; bodyList[0] is stored at the
				// end of the first pass, before any later pass reads it.
				if (i > 0) part.AddComponent<HingeJoint2D>().connectedBody = doll.bodyList[0].rigidbody2D;
				JointCtrl joint = part.AddComponent<JointCtrl>();
				joint.sprite = Kit.Obj("sprite", part.transform).AddComponent<tk2dSprite>();
				joint.parti = Particles("blood", part.transform);
				doll.bodyList[i] = part;
			}
			// Only the root part is listed as fixed.
			doll.fixBodyList = new[] { doll.bodyList[0] };
			Kit.Fill(doll);
			return go;
		}
	}
}

/*
 * Builds each level's obstacles at fixed spots along the road. An inactive holder keeps the 2D
 * ragdoll with its connector, the 3D ragdoll and the blast effect. Every zombie then points at one
 * of these shared dolls, and every can points at the shared effect. Each zombie builder sizes its
 * own body parts from its doll's list, so the two arrays have the same length. A short road
 * collider, a saw belt and breakable boxes complete the set.
 */
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The level's obstacles: zombies, boxes, explosive cans.</summary>
		static void LevelObstacles(Transform level, int n)
		{
			// The ragdolls, connector and blast effect the obstacles clone, kept inactive as prefabs.
			Transform prefabs = Kit.Obj("obstaclePrefabs", level).transform;
			// The holder is switched off first, so the dolls and effect built under it stay
			// inactive in the hierarchy and Host.Find passes over them.
			prefabs.gameObject.SetActive(false);
			Doll doll = ObsDoll(prefabs);
			DollControl doll3d = ObsDoll3d(prefabs);
			GameObject blast = Kit.Obj("explodEffect", prefabs);
			blast.AddComponent<ParticleSystem>();
			// One material, shared by every 3D zombie.
			Material skin = new Material { mainTexture = new Texture2D(), name = "zombieSkin" };

			Transform obs = Kit.Obj("obstacles", level).transform;
			// A stretch of road (layer 11) for the contacts of parts, rockets and cans.
			GameObject road = Kit.Obj("road", obs, 10, -2);
			road.layer = 11;
			road.AddComponent<BoxCollider2D>().size = new Vector2(50, 1);
			// Zombie x positions run from 40 to 150; roofZombie stands at y 7, and standZombie3d
			// and roofZombie3d at y 5.
			ObsZombie(obs, "zombie", 40, 1, Zombie.normal, doll);
			ObsZombie(obs, "chaseZombie", 46, 1, Zombie.chase, doll);
			ObsZombie3d(obs, "zombie3d", 55, 1, ZombieControl.normal, doll3d, skin);
			ObsZombie(obs, "roofZombie", 58, 7, Zombie.normal, doll);
			ObsZombie(obs, "standZombie", 65, 1, Zombie.stand, doll);
			ObsZombie3d(obs, "standZombie3d", 72, 5, ZombieControl.stand, doll3d, skin);
			ObsZombie3d(obs, "chaseZombie3d", 85, 1, ZombieControl.chase, doll3d, skin);
			Saw belt = Kit.Obj("sawBelt", obs, 145, -1).AddComponent<Saw>();
			belt.im = belt.gameObject.AddComponent<MeshRenderer>().sharedMaterial;
			ObsZombie3d(obs, "roofZombie3d", 150, 5, ZombieControl.stand, doll3d, skin);
			ObsCan(obs, 155, blast, 0);
			ObsBox(obs, 158, 6);
			ObsCan(obs, 161, blast, 0);
			ObsCan(obs, 185, blast, -6);
			// Nine boxes of 12 pieces each, 1.5 apart, from x 195 to 207.
			for (int i = 0; i < 9; i++) ObsBox(obs, 195 + i * 1.5f, 12);
		}

		/// <summary>
		/// The zombie's own parts match the doll's count of 13 and are stacked 0.15 apart from y
		/// -1, so part13 is at 0.8; its trigger body is 1 by 2 on layer 9.
		/// </summary>
		static Zombie ObsZombie(Transform parent, string name, float x, float y, string type, Doll doll)
		{
			GameObject go = Kit.Obj(name, parent, x, y);
			go.layer = 9;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
			go.GetComponent<BoxCollider2D>().isTrigger = true;
			Zombie z = go.AddComponent<Zombie>();
			z.type = type;
			z.doll = doll.gameObject;
			z.bodylist = new GameObject[doll.bodyList.Length];
			for (int i = 0; i < z.bodylist.Length; i++)
			{
				GameObject part = Kit.Obj("part" + (i + 1), go.transform, 0, i * 0.15f - 1);
				part.AddComponent<SpritData>().sprite = part.AddComponent<tk2dSprite>();
				part.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
				z.bodylist[i] = part;
			}
			return Kit.Fill(z);
		}

		/// <summary>
		/// Thirteen parts, each with a body, a hinge, CrashOverCtrl and a JointCtrl holding its
		/// sprite and particles.
		/// </summary>
		static Doll ObsDoll(Transform parent)
		{
			Doll d = Kit.Obj("zombieDoll", parent).AddComponent<Doll>();
			d.bodyList = new GameObject[13];
			for (int i = 0; i < d.bodyList.Length; i++)
			{
				GameObject b = Kit.Obj("part" + (i + 1), d.transform, 0, i * 0.15f - 1);
				b.AddComponent<Rigidbody2D>();
				b.AddComponent<HingeJoint2D>();
				b.AddComponent<CrashOverCtrl>();
				JointCtrl j = b.AddComponent<JointCtrl>();
				j.sprite = b.AddComponent<tk2dSprite>();
				j.parti = b.AddComponent<ParticleSystem>();
				d.bodyList[i] = b;
			}
			// fixBodyList refers to the same array as bodyList, not a copy, so a change to an
			// element through one shows through the other.
			d.fixBodyList = d.bodyList;
			d.connectPoint = Kit.Obj("connectPoint", d.bodyList[0].transform).transform;
			d.crashover = new PhysicsMaterial2D("crashover");
			// The connector sits beside the doll under the holder and carries two HingeJoint2D,
			// zombiehinge and carhinge.
			d.connect = Kit.Obj("connector", parent).AddComponent<Connector>();
			d.connect.zombiehinge = d.connect.gameObject.AddComponent<HingeJoint2D>();
			d.connect.carhinge = d.connect.gameObject.AddComponent<HingeJoint2D>();
			return d;
		}

		static ZombieControl ObsZombie3d(Transform parent, string name, float x, float y, string type, DollControl doll, Material skin)
		{
			GameObject go = Kit.Obj(name, parent, x, y);
			go.layer = LayerCtrl.zombieBodyLayerIndex;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
			go.GetComponent<BoxCollider2D>().isTrigger = true;
			ZombieControl z = go.AddComponent<ZombieControl>();
			z.type = type;
			z.dollGameObject = doll.gameObject;
			GameObject model = Kit.Obj("model", go.transform);
			z.zombieAnimatorControl = model.AddComponent<AnimatorControl>();
			z.zombieAnimatorControl.animator = model.AddComponent<Animator>();
			z.skinned = model.AddComponent<SkinnedMeshRenderer>();
			z.zombieMaterials = new[] { skin };
			z.bodyList = new GameObject[doll.bodyList.Length];
			z.bodyListTransform = new GameObject[z.bodyList.Length];
			// Every bodyListTransform entry is the same model object, while the bones sit 0.3
			// apart from y -1 under it.
			for (int i = 0; i < z.bodyList.Length; i++)
			{
				z.bodyListTransform[i] = model;
				z.bodyList[i] = Kit.Obj("bone" + (i + 1), model.transform, 0, i * 0.3f - 1);
			}
			return z;
		}

		/// <summary>
		/// Six bones with 3D bodies and hinges, each with one particle emitter set not to emit.
		/// </summary>
		static DollControl ObsDoll3d(Transform parent)
		{
			DollControl d = Kit.Obj("zombieDoll3d", parent).AddComponent<DollControl>();
			d.bodyList = new GameObject[6];
			d.bodyJointList = new JointControl[6];
			for (int i = 0; i < d.bodyList.Length; i++)
			{
				GameObject b = Kit.Obj("bone" + (i + 1), d.transform, 0, i * 0.3f - 1);
				b.AddComponent<Rigidbody>();
				b.AddComponent<MeshRenderer>();
				JointControl j = b.AddComponent<JointControl>();
				j.bodyHingeJoint = b.AddComponent<HingeJoint>();
				j.bloodyParticls = new[] { b.AddComponent<ParticleEmitter>() };
				j.bloodyParticls[0].emit = false;
				d.bodyList[i] = b;
				d.bodyJointList[i] = j;
			}
			d.connectPoint = Kit.Obj("connectPoint", d.transform).transform;
			return d;
		}

		static DangerCan ObsCan(Transform parent, float x, GameObject effect, float roll)
		{
			GameObject go = Kit.Obj("dangercan", parent, x, 0.5f);
			go.layer = LayerCtrl.boxLayerIndex;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>();
			// A trigger circle of radius 6 beside the solid box collider.
			CircleCollider2D reach = go.AddComponent<CircleCollider2D>();
			reach.isTrigger = true;
			reach.radius = 6;
			DangerCan d = go.AddComponent<DangerCan>();
			d.explodEffectPrefab = effect;
			d.exploder = Kit.Obj("mesh", go.transform).AddComponent<MeshExploder>();
			// A nonzero roll turns on addForce with that value as speed; only the can at 185 uses
			// it, with -6.
			d.addForce = roll != 0;
			d.addSpeed = roll;
			return d;
		}

		static BoxControl ObsBox(Transform parent, float x, int pieces)
		{
			GameObject go = Kit.Obj("box", parent, x, 0.5f);
			go.tag = "Box";
			go.layer = LayerCtrl.boxLayerIndex;
			go.AddComponent<Rigidbody2D>().mass = 4;
			go.AddComponent<BoxCollider2D>();
			BreakCtrl b = go.AddComponent<BreakCtrl>();
			b.bodylist = new GameObject[pieces];
			for (int i = 0; i < pieces; i++)
			{
				// Pieces go three to a row: i % 3 gives x -0.33, 0 or 0.33, and i / 3 steps rows
				// 0.25 up from -0.4, so 12 pieces make four rows up to y 0.35.
				GameObject p = Kit.Obj("piece" + (i + 1), go.transform, i % 3 * 0.33f - 0.33f, i / 3 * 0.25f - 0.4f);
				p.AddComponent<Rigidbody2D>().isKinematic = true;
				BoxCollider2D c = p.AddComponent<BoxCollider2D>();
				c.size = new Vector2(0.3f, 0.25f);
				c.isTrigger = true;
				// Pieces start kinematic, with disabled trigger colliders.
				c.enabled = false;
				b.bodylist[i] = p;
			}
			// BoxControl is added last, after BreakCtrl has its pieces.
			return go.AddComponent<BoxControl>();
		}
	}
}

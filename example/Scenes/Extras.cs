// The visual helpers of the level and the garage.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The level's visual helpers: background items placed at random spots, and the road's path.</summary>
		static void LevelExtras(Transform level)
		{
			BgItemsCtrl items = Kit.Obj("bgItems", level, 0, 6, 5).AddComponent<BgItemsCtrl>();
			items.itemList = Kit.Many<tk2dSprite>("bgItem", items.transform, 4);
			for (int i = 0; i < 8; i++) items.useList.Add(Kit.Obj("bgSpot" + (i + 1), items.transform, i * 25, i % 3).transform);
			items.minSize = 0.8f;
			items.maxSize = 1.5f;
			items.itemRangeMin = 1;
			items.itemRangeMax = 4;

			// The road's terrain path, recentred by its editor tool when the level starts.
			dao road = Kit.Obj("terrain", level, 0, -2).AddComponent<dao>();
			road.t = road.gameObject.AddComponent<Ferr2D_Path>();
			road.t.pathVerts.AddRange(new[] { new Vector2(-20, 0), new Vector2(260, 0), new Vector2(260, -4), new Vector2(-20, -4) });
		}

		/// <summary>The garage's visual helpers: each car model's wheels hang from wheel colliders,
		/// bound to their hubs, with a tendon from the body to each hub.</summary>
		static void GarageExtras(Transform garage)
		{
			foreach (CarSelectSprite car in garage.GetComponentsInChildren<CarSelectSprite>())
				for (int i = 0; i < car.wheels.Length; i++)
				{
					Vector3 at = car.wheels[i].transform.localPosition;
					WheelCollider col = Kit.Obj("wheelCollider" + (i + 1), car.transform, at.x, at.y + 0.5f).AddComponent<WheelCollider>();
					GameObject hub = Kit.Obj("wheelHub" + (i + 1), car.transform, at.x, at.y);
					hub.AddComponent<CarSelectSpriteWheel>().wheel = col;
					WheelBinding bind = hub.AddComponent<WheelBinding>();
					bind.wheelPoint = hub;
					bind.wheels = new[] { car.wheels[i].gameObject };
					Tendon tendon = Kit.Obj("tendon" + (i + 1), car.transform).AddComponent<Tendon>();
					tendon.obj1 = car.transform;
					tendon.anchor1 = new Vector3(at.x - 0.5f, at.y + 0.5f, 0);
					tendon.obl2 = hub.transform;
					tendon.changeValue = 0.5f;
				}
		}
	}
}

// The prefabs the scripts load by Resources path, built from blank objects with placeholder art.
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>
		/// The order of these names is the index every builder uses, as in Car(i), GarageCar(i) and
		/// the garage slots; index 1 also picks RocketGun and NosCtrl2.
		/// </summary>
		public static readonly string[] CarNames = { "GrayCar", "RedCar", "GoldCar" };

		/// <summary>
		/// The keys are the Resources paths the scripts load; RegisterCars adds the per-car paths.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterPrefab("Main", MainPrefab);
			Engine.RegisterPrefab("changepage", ChangePage);
			Engine.RegisterPrefab("Store", Store);
			Engine.RegisterPrefab("needcash", NeedCash);
			RegisterCars();
		}

		static GameObject MainPrefab()
		{
			GameObject go = new GameObject("Main");
			Main main = go.AddComponent<Main>();
			main.showfps = go.AddComponent<ShowFPS>();
			return go;
		}

		static GameObject ChangePage()
		{
			GameObject go = new GameObject("changepage");
			go.AddComponent<tk2dSlicedSprite>();
			SceneChange sc = Kit.Fill(go.AddComponent<SceneChange>());
			// These are set after Kit.Fill, so the values here replace any blank it put in those
			// fields.
			sc.points = Kit.Many<tk2dSprite>("point", go.transform, 3);
			sc.dimensionsLimit = new Vector2(400, 20);
			sc.dimensionsVector = new Vector2(0, 20);
			sc.maskPositionLimit = new Vector2(-100, 100);
			sc.stateInterval = 0.2f;
			return go;
		}

		/// <summary>
		/// Here the named fields are set first and Kit.Fill runs last, so it fills only the fields
		/// still unset.
		/// </summary>
		static GameObject Store()
		{
			GameObject go = new GameObject("Store");
			Shop shop = go.AddComponent<Shop>();
			shop.listGameObject = Kit.Obj("list", go.transform);
			// Three buy buttons, two units apart in x, under the list object.
			shop.buttonlist = new[] { Kit.Button("buy500", shop.listGameObject.transform), Kit.Button("buy1500", shop.listGameObject.transform, 2), Kit.Button("buy5000", shop.listGameObject.transform, 4) };
			shop.backButton = Kit.Button("shopBackButton", shop.listGameObject.transform, 0, -3);
			shop.moneytxt = Kit.Text("shopMoney", shop.listGameObject.transform);
			shop.hidePosition = new Vector3(0, 40, 0);
			Kit.Fill(shop);
			return go;
		}

		static GameObject NeedCash()
		{
			GameObject go = new GameObject("needcash");
			NeedMoreCash n = go.AddComponent<NeedMoreCash>();
			n.yes = Kit.Button("yesButton", go.transform, -1);
			n.no = Kit.Button("noButton", go.transform, 1);
			return go;
		}
	}
}

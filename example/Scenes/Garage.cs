// The garage, "carselect": three cars on a turning stage, the upgrade boards, the car lock and
// the upgrade board (ModuleBroad) with its modules.
using System;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the garage: the camera and turning stage, CarSelectCtrl with one CarSelectSprite
		/// per car name, its buttons, the car lock, six upgrade boards and the ModuleBroad.
		/// </summary>
		static void Garage()
		{
			Camera cam = Kit.MainCamera(0, 2, -10);
			Transform root = Kit.Obj("Garage").transform;
			CarSelectCameraControl stage = Kit.Obj("stage", root).AddComponent<CarSelectCameraControl>();
			stage.UICamera = cam;
			stage.cameraGameObject = cam.gameObject;
			stage.moveActionRotateSpeed = 1;
			stage.normalStateObject = Kit.Obj("normalView", root, 0, 2, -10);
			stage.closedStateObject = Kit.Obj("closeUp", root, 0, 1, -5);
			stage.initCameraRotation = Kit.Obj("initRotation", root);
			stage.oldCameraRotation = Kit.Obj("oldRotation", root);
			// This item sends press and release, by method name, to the stage object:
			// BeginMoveAction on press, then EndMoveAction on release.
			tk2dUIItem view = Kit.Obj("cameraControl", root).AddComponent<tk2dUIItem>();
			view.sendMessageTarget = stage.gameObject;
			view.SendMessageOnDownMethodName = "BeginMoveAction";
			view.SendMessageOnUpMethodName = "EndMoveAction";
			stage.cameraControlItem = view;
			// Fill runs after the explicit fields, so only fields left unset get blank children.
			Kit.Fill(stage);

			CarSelectCtrl ctrl = Kit.Obj("CarSelect", root).AddComponent<CarSelectCtrl>();
			ctrl.cameraControl = stage;
			ctrl.cars = new CarSelectSprite[Prefabs.CarNames.Length];
			for (int i = 0; i < ctrl.cars.Length; i++)
			{
				// Cars sit under the stage in CarNames order, so ctrl.cars[i] and GarageCar(i)
				// describe the same car.
				CarSelectSprite car = Kit.Obj(Prefabs.CarNames[i], stage.transform).AddComponent<CarSelectSprite>();
				car.wheels = Kit.Many<tk2dSprite>("wheel", car.transform, 2);
				car.saws = new[] { Kit.Obj("saw1", car.transform), Kit.Obj("saw2", car.transform) };
				car.cardata = GarageCar(i);
				Kit.Fill(car);
				ctrl.cars[i] = car;
			}
			ctrl.rightButton = Kit.Button("rightButton", root, 8);
			ctrl.leftButton = Kit.Button("leftButton", root, -8);
			ctrl.mapButton = Kit.Button("mapButton", root, -8, 6);
			ctrl.goButton = Kit.Button("goButton", root, 8, -6);
			ctrl.shopButton = Kit.Button("shopButton", root, 8, 5);
			// The zoom button has no field; its inspector call sends Zoom to the CarSelectCtrl
			// object.
			Kit.Button("zoomButton", root, 0, -6, ctrl.gameObject, "Zoom");
			ctrl.moneyText = Kit.Text("money", root);
			ctrl.boardPositionLimitVector = new Vector2(20, 8);
			ctrl.titlePositionLimitVector = new Vector2(12, 5);
			ctrl.MetalSoundTimeLimit = new Vector2(2, 5);
			// The two lists pair by position, ten entries each; the last entry pairs car id 2 with
			// 10000.
			ctrl.championcaridlist = new[] { 0, 1, 2, 0, 1, 2, 0, 1, 2, 2 };
			ctrl.championmoneylise = new[] { 3000, 3500, 4000, 4500, 5000, 5500, 6000, 7000, 8000, 10000 };

			GameObject carLock = Kit.Obj("carLock", root, 0, -3);
			// CarLock sits on the child carPrice, which carries its own button;
			// lockButtonGameObject points back to the parent carLock.
			ctrl.carlockControl = Kit.Obj("carPrice", carLock.transform).AddComponent<CarLock>();
			ctrl.carlockControl.gameObject.AddComponent<tk2dButton>();
			ctrl.carlockControl.lockButtonGameObject = carLock;
			ctrl.carlockControl.cost = Kit.Text("carCost", ctrl.carlockControl.transform);

			// Six boards with index 0 to 5; all show three level marks except the saw board, which
			// shows one.
			ctrl.upList = new UpLevelSpriteCtrl[] {
				Board<EngineUpLevelSprite>("engineBoard", root, 0, 3), Board<WheelUpLevelSprite>("wheelBoard", root, 1, 3),
				Board<GasUpLevelSprite>("fuelBoard", root, 2, 3), Board<NosUpLevelSprite>("boostBoard", root, 3, 3),
				Board<GunUpLevelSprite>("gunBoard", root, 4, 3), Board<SawUpLevelSprite>("sawBoard", root, 5, 1) };
			Kit.Fill(ctrl);

			// The board starts at y -1000; upgradeButton further down sends Show to it.
			ModuleBroad broad = Kit.Obj("ModuleBroad", root, 0, -1000, -1).AddComponent<ModuleBroad>();
			broad.board = Kit.Obj("board", broad.transform).transform;
			broad.blackBg = Kit.Obj("blackBg", broad.transform).AddComponent<tk2dSlicedSprite>();
			broad.okButton = Kit.Button("okButton", broad.board, 0, -4);
			broad.list = new CarModule[2];
			for (int i = 0; i < broad.list.Length; i++)
			{
				// There are two modules, at x -3 and 3 on the board.
				CarModule m = Kit.Obj("CarModule" + (i + 1), broad.board, i * 6 - 3).AddComponent<CarModule>();
				m.bg = Kit.Obj("module" + (i + 1), m.transform).AddComponent<tk2dSlicedSprite>();
				m.bg.gameObject.AddComponent<tk2dButton>();
				m.outline = Kit.Obj("outline", m.transform).AddComponent<tk2dSlicedSprite>();
				m.outline.color = new Color(1, 0.53f, 0.02f, 1);
				broad.list[i] = Kit.Fill(m);
			}
			Kit.Button("upgradeButton", root, 0, 5, broad.gameObject, "Show");
			// This runs last because it reads each car's wheels, which the loop above sets.
			GarageExtras(root);
		}

		/// <summary>An upgrade board: a button with level marks, a price and one part object per car;
		/// the first three stand left, the rest right.</summary>
		static T Board<T>(string name, Transform parent, int index, int marks) where T : UpLevelSpriteCtrl
		{
			// Index 0 to 2 stand at x -8 and 3 to 5 at x 8; y is 3 - (index % 3) * 3, so indexes 0
			// and 3 sit at 3, indexes 1 and 4 at 0, and indexes 2 and 5 at -3.
			T b = Kit.Obj(name, parent, index < 3 ? -8 : 8, 3 - index % 3 * 3).AddComponent<T>();
			b.gameObject.AddComponent<tk2dButton>();
			b.levelSprites = Kit.Many<tk2dSprite>(name + "Mark", b.transform, marks);
			// One object per car, named board plus car, for example engineBoardRedCar.
			b.upLevelObjects = Array.ConvertAll(Prefabs.CarNames, n => Kit.Obj(name + n, b.transform));
			b.moneyText = Kit.Text(name + "Price", b.transform);
			return Kit.Fill(b);
		}

		/// <summary>The inspector data of car i: GrayCar (free, unlocked), RedCar, GoldCar.</summary>
		static CarData GarageCar(int i)
		{
			// Only car 0 starts unlocked, and the prices are 0, 3000 and 10000; every car gets the
			// same three-step upgrade tables with the first step unlocked.
			return new CarData
			{
				carName = Prefabs.CarNames[i], id = i, money = new[] { 0, 3000, 10000 }[i], isUnlock = i == 0,
				engineLevelUnlock = new[] { true, false, false }, engineLevelData = new[] { 30f, 40f, 50f }, engineLevelMoney = new[] { 0, 1000, 2500 },
				wheelLevelUnlock = new[] { true, false, false }, wheelLevelData = new[] { -3000f, -3500f, -4000f }, wheelLevelMoney = new[] { 0, 800, 1500 },
				weaponUnlock = new[] { false }, weaponLevelMoney = new[] { 1500 },
				gunLevelMoney = new[] { 1200, 900, 1800 }, firstGun = 20, addGun = 10,
				boostLevelMoney = new[] { 700, 600, 1200 }, firstTime = 2, addTime = 1,
				gasLevelMoney = new[] { 0, 500, 1000 }, firstgas = 100, addgas = 50
			};
		}
	}
}

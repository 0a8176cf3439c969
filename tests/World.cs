using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Builds the gameplay scenes as a scene load would: objects made inactive, filled in, then woken.
static class World
{
	public static GameObject Obj(string name, params Type[] types)
	{
		return Program.Make(name, types);
	}

	public static GameObject Live(string name, params Type[] types)
	{
		GameObject go = Obj(name, types);
		go.SetActive(true);
		return go;
	}

	// An object with these components and T last; T is filled in before the object wakes.
	public static T Make<T>(string name, Action<T> fill = null, params Type[] types) where T : Component
	{
		GameObject go = Obj(name, types);
		T c = go.AddComponent<T>();
		if (fill != null)
			fill(c);
		go.SetActive(true);
		return c;
	}

	public static UILabel Label(string name) { return Live(name, typeof(UITweener), typeof(UILabel)).GetComponent<UILabel>(); }

	// The player car: body collider, Rigidbody, controller.
	public static Motorcycle_Controller Car(Vector3 pos = default(Vector3))
	{
		return Make<Motorcycle_Controller>("Car", c => c.transform.position = pos, typeof(BoxCollider), typeof(Rigidbody));
	}

	// Level objects ticked by a CObjectManager, and the player car.
	public static Motorcycle_Controller Level()
	{
		EngineHost.Reset();
		Live("ObjectManager", typeof(CObjectManager));
		return Car();
	}

	// A PoolManager with inactive templates; "Puff" carries a FlyingCone.
	public static void Pool(params string[] names)
	{
		Make<PoolManager>("Pool", p => { foreach (string n in names) p.templates.Add(n == "Puff" ? Obj(n, typeof(FlyingCone)) : Obj(n)); });
	}

	public static CPortal Portal(CPortal target, Vector3 pos, float yaw)
	{
		return Make<CPortal>("Portal", p =>
		{
			p.isStart = target;
			p.target = target;
			p.transform.position = pos;
			p.transform.eulerAngles = new Vector3(0, yaw, 0);
		});
	}

	public static GameObject Button(GameObject target, string text)
	{
		return Make<ClickSendString>("btn_" + text, b => { b.targetObject = target; b.myString = text; }).gameObject;
	}

	// The garage, fresh data: panel, camera, labels, buttons, two vehicle templates.
	public static CarDisplay Garage()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		CollectyCoin.cacheDirty = true;
		Live("GarageCamera", typeof(GarageCamera));
		CarDisplay d = Make<CarDisplay>("CarDisplay", c =>
		{
			c.mooPurchase = c.GetComponent<Moo_Purchase>();
			c.mooPurchase.sub_cars = new GameObject("sub_cars");
			c.centerComponent = c.GetComponent<UICenterOnChild>();
			c.btn_play = Button(c.gameObject, "playCar");
			c.btn_buy = Button(c.gameObject, "buy");
			c.buyButtonString = c.btn_buy.GetComponent<ClickSendString>();
			c.txt_bought = Label("bought");
			c.txt_unlocked = Label("unlocked");
			c.txt_locked = Label("locked");
			c.infoLabel = Label("info");
			c.spawnPoint = new GameObject("spawn").transform;
			c.spawnPoint.position = new Vector3(5, 0, 0);
			c.turntable = new GameObject("turntable").transform;
			c.dragButtons = new List<GameObject>();
			for (int i = 0; i < 2; i++)
			{
				c.dragButtons.Add(new GameObject("car" + i));
				GameObject car = Obj("Vehicle" + i, typeof(Rigidbody), typeof(Motorcycle_Controller), typeof(CarDestroy));
				new GameObject("Body").transform.parent = car.transform;
				c.availableVehicles.Add(car);
			}
		}, typeof(Moo_Purchase), typeof(UICenterOnChild));
		EngineHost.RunFrame();
		return d;
	}

	// A stunt level's NO2 setup: pool, player car, instructor label.
	public static UILabel Nos()
	{
		EngineHost.Reset();
		Screen_Manager.currentlyStunt = true;
		CollectyCoin.cacheDirty = true;
		Pool("NosCan", "NosCan5", "Puff");
		Car();
		return Live("Instructor", typeof(UILabel), typeof(Instructor)).GetComponent<UILabel>();
	}

	public static CollectyCoin Can(string name)
	{
		CollectyCoin c = Make<CollectyCoin>("Can", x => { x.myName = name; x.transform.position = new Vector3(1, 0, 2); }, typeof(BoxCollider));
		EngineHost.RunFrame();
		return c;
	}

	// The player car touches the can.
	public static void Touch(CollectyCoin can) { can.SendMessage("OnTriggerEnter", Motorcycle_Controller.playerCar.collider); }

	// The combo labels and tweeners, with the tracker.
	public static Combo_Handler Combo()
	{
		Live("Tracker", typeof(c_tracker));
		Combo_Handler h = Make<Combo_Handler>("Combo", c =>
		{
			c.bonusNumberTween = (c.bonusNumber = Label("number")).GetComponent<UITweener>();
			c.bonusTextTween = (c.bonusText = Label("text")).GetComponent<UITweener>();
			c.bonusComboTween = (c.bonusCombo = Label("combo")).GetComponent<UITweener>();
		});
		EngineHost.RunFrame();
		return h;
	}

	// A crash logger with debug boxes, run past both cooldowns.
	public static Transform Logger()
	{
		EngineHost.Reset();
		CrashLogger l = Make<CrashLogger>("CrashLogger", c => c.useDebugBoxes = true);
		EngineHost.Wait(5.1f);
		return l.transform;
	}

	// Exports as CrashLogger writes them, with the frequency column.
	public const string Crashes = "data,frequency\n||[[1.00||2.00||3.00||0.00||0.00||1.00||25.00||]],3\n||[[4.00||5.00||6.00||1.00||0.00||0.00||30.00||]],1\n";

	public static EventImporter Importer(EventImporter.ImportFormat format, string text)
	{
		return Make<EventImporter>("Importer", i =>
		{
			i.myFormat = format;
			i.myAssets = new List<TextAsset> { new TextAsset(text) { name = format.ToString() } };
		});
	}

	// The importer's output object for its file.
	public static Transform Output(EventImporter imp)
	{
		return GameObject.Find("importer_child_data_" + imp.name + "_" + imp.myFormat).transform.GetChild(0);
	}

	public static void DeleteShots()
	{
		foreach (string f in Directory.GetFiles(".", "screenshot*.png"))
			File.Delete(f);
	}
}

using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One test per gameplay job, each started as the engine would.
public class JobTests
{
	// A hit hides it, puffs, plays; back 8 s later.
	[Fact]
	public void BillboardKnockedDown()
	{
		EngineHost.Reset();
		World.Pool("Puff");
		Motorcycle_Controller car = World.Car();
		BillboardTrigger b = World.Make<BillboardTrigger>("Billboard", x => x.myClip = x.GetComponent<AudioSource>(), typeof(MeshRenderer), typeof(AudioSource));
		EngineHost.RunFrame();
		b.SendMessage("OnTriggerEnter", car.collider);
		Assert.False(b.renderer.enabled);
		Assert.Equal(5, Object.FindObjectsOfType<FlyingCone>().Length);
		Assert.True(b.myClip.isPlaying);
		EngineHost.Wait(7.9f);
		Assert.False(b.renderer.enabled);
		EngineHost.Wait(0.2f);
		Assert.True(b.renderer.enabled);
	}

	// The body entering launches the car along the forward line.
	[Fact]
	public void FlipperLaunchesTheCar()
	{
		Motorcycle_Controller car = World.Level();
		CFlipper f = World.Make<CFlipper>("Flipper", x => { x.forcedExitSpeed = 10; x.transform.eulerAngles = new Vector3(0, 90, 0); });
		EngineHost.RunFrame();
		car.body.angularVelocity = Vector3.one;
		f.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(new Vector3(10, 0, 0), car.body.velocity);
		Assert.Equal(Vector3.zero, car.body.angularVelocity);
	}

	// The car moved and turned to the exit, at its speed, with its boost.
	[Fact]
	public void PortalTeleportsTheCar()
	{
		Motorcycle_Controller car = World.Level();
		CPortal exit = World.Portal(null, new Vector3(100, 0, 0), 90);
		CPortal entry = World.Portal(exit, Vector3.zero, 0);
		exit.forcedExitSpeed = 30;
		exit.boostTime = 2;
		EngineHost.RunFrame();
		entry.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(new Vector3(100, 0, 0), car.transform.position);
		Assert.Equal(Vector3.right, car.transform.forward);
		Assert.Equal(new Vector3(30, 0, 0), car.body.velocity);
		Assert.Equal(2f, car.boostTime);
	}

	// A launched flipper ticked once a frame (a quarter of the gap a tick); player x/z tracked.
	[Fact]
	public void ObjectManagerTicks()
	{
		Motorcycle_Controller car = World.Level();
		car.transform.position = new Vector3(3, 1, 4);
		CFlipper f = World.Make<CFlipper>("Flipper", x => x.forcedExitSpeed = 10);
		EngineHost.RunFrame();
		f.SendMessage("OnTriggerEnter", car.collider);
		EngineHost.RunFrame();
		EngineHost.RunFrame();
		Assert.Equal(0.875f, f.transform.position.z, 4);
		Assert.Equal(3f, CObjectManager.lastPlayerX);
		Assert.Equal(4f, CObjectManager.lastPlayerZ);
	}

	// In game, the FOV widens while boosting; a far renderer is culled.
	[Fact]
	public void CameraWidensAndCulls()
	{
		Play.InGame();
		Motorcycle_Controller.self.boostTime = 5;
		Camera cam = World.Live("Camera", typeof(Camera), typeof(CamEffects)).GetComponent<Camera>();
		GameObject far = World.Make<Drawy>("Far", x => x.transform.position = new Vector3(0, 0, 300), typeof(MeshRenderer)).gameObject;
		EngineHost.Wait(1);
		Assert.InRange(cam.fieldOfView, 70, 75);
		Assert.False(far.renderer.enabled);
	}

	// Half the gap to behind-and-above per step; turns to the target.
	[Fact]
	public void ChaseCameraFollowsTheTarget()
	{
		EngineHost.Reset();
		Transform target = new GameObject("Target").transform;
		target.eulerAngles = new Vector3(0, 90, 0);
		CameraFollow cam = World.Make<CameraFollow>("Camera", x => { x.Target = target; x.transform.position = new Vector3(-15, 2.5f, 0); });
		EngineHost.RunFrame(0.02f);
		Assert.Equal(new Vector3(-10, 2.5f, 0), cam.transform.position);
		EngineHost.Wait(2);
		Assert.Equal(new Vector3(5, -2.5f, 0).normalized, cam.transform.forward);
	}

	// "next" shows and centres car 1; locked: buy, no play.
	[Fact]
	public void GarageShowsTheNextCar()
	{
		CarDisplay d = World.Garage();
		World.Button(d.gameObject, "next").SendMessage("OnClick");
		EngineHost.RunFrame();
		GameObject shown = GameObject.Find("Vehicle1(Clone)");
		Assert.Same(d.dragButtons[1], d.centerComponent.centeredObject);
		Assert.Null(shown.GetComponent<CarDestroy>());
		Assert.Equal(d.spawnPoint.position, shown.transform.position);
		Assert.True(d.mooPurchase.sub_cars.activeSelf && d.btn_buy.activeSelf);
		Assert.False(d.btn_play.activeSelf);
	}

	// Overlay while locked, gone at the 50-step recheck.
	[Fact]
	public void LockOverlayFollowsTheUnlock()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		CollectyCoin.cacheDirty = true;
		GameObject overlay = new GameObject("Lock");
		World.Make<ClickyUnlocky>("Car1", x => { x.myCarID = 1; x.subObject = overlay; });
		EngineHost.Wait(0.1f);
		Assert.True(overlay.activeSelf);
		Instructor.distanceDriven = 5000;
		EngineHost.Wait(0.5f);
		Assert.True(overlay.activeSelf);
		EngineHost.Wait(0.6f);
		Assert.False(overlay.activeSelf);
	}

	// Distance measured; the car turns to face the object.
	[Fact]
	public void CarTurnsToFaceTheObject()
	{
		EngineHost.Reset();
		Transform car = new GameObject("Car").transform;
		CarRerotation r = World.Make<CarRerotation>("LookAt", x => { x.PlayerCar = car; x.look = true; x.transform.position = new Vector3(10, 0, 0); });
		EngineHost.RunFrame();
		Assert.Equal(10f, r.distance);
		Assert.Equal(Vector3.right, car.forward);
	}

	// Collected, saved, puffs, can swapped, texts flashed.
	[Fact]
	public void CanIsCollected()
	{
		PlayerPrefs.DeleteAll();
		UILabel label = World.Nos();
		CollectyCoin can = World.Can("c1");
		Assert.Equal("NosCan", can.subObject.name);
		World.Touch(can);
		Assert.Contains("i\tcollected_coin_release_c1\t1", File.ReadAllText("PlayerPrefs.txt"));
		Assert.Equal(5, Object.FindObjectsOfType<FlyingCone>().Length);
		Assert.Equal("NosCan5", can.subObject.name);
		// The texts shown in turn, after any queued earlier.
		List<string> shown = new List<string> { label.text };
		for (int i = 0; i < 600; i++)
		{
			EngineHost.RunFrame();
			if (label.text != shown[shown.Count - 1])
				shown.Add(label.text);
		}
		Assert.Equal(new[] { "[0000FF]NO2[-][FFFFFF] Collected![-]", "[FFFFFF]Total: [-][0000FF]1[-]", "" }, shown.GetRange(shown.Count - 3, 3));
	}

	// Combo text and score; health reaches the GameManager.
	[Fact]
	public void StuntsMakeACombo()
	{
		GameManager gm = Scene.Start();
		Combo_Handler c = World.Combo();
		c.stuntRegister("Wheelie", 1.5f);
		c.addLeftRoll();
		c.addBackFlip();
		c.addBackFlip();
		EngineHost.RunFrame();
		Assert.Equal("Backflip x 2 c Left Roll x 1 h [0000FF]Wheelie[-]", c.bonusText.text);
		Assert.Equal("300.00 + 1.50", c.bonusNumber.text);
		gm.healthEnabled = true;
		c.SendMessage("healthReceiver", 0f);
		EngineHost.Wait(0.1f);
		Assert.Contains("Loaded level scene_LevelEnd", Scene.Log);
	}

	// Crash and restore sent to analytics, formatted.
	[Fact]
	public void CrashAndRestoreAreLogged()
	{
		World.Logger();
		StringWriter log = Scene.Capture();
		CrashLogger.registerCrash(1, new Vector3(1, 2, 3), Vector3.forward, 25.5f);
		CrashLogger.registerRestore(2, new Vector3(1, 2, 3), Vector3.forward, Vector3.up);
		Assert.Contains("Analytics event: PlayerCrashed1 | ||[[1.00||2.00||3.00||0.00||0.00||1.00||25.50||]] |  | 0", log.ToString());
		Assert.Contains("Analytics event: CarRestoredNormal2 | ||[[1.00||2.00||3.00||0.00||0.00||1.00||0.00||1.00||0.00||]] |  | 0", log.ToString());
	}

	// Gone once it starts.
	[Fact]
	public void EditorOnlyObjectIsRemoved()
	{
		EngineHost.Reset();
		GameObject go = World.Live("Gizmo", typeof(EditorOnly));
		EngineHost.RunFrame();
		Assert.True(go == null);
	}

	// A crash export as particles on the crash quarter.
	[Fact]
	public void CrashExportBecomesParticles()
	{
		EngineHost.Reset();
		EventImporter imp = World.Importer(EventImporter.ImportFormat.PlayerCrashed, World.Crashes);
		imp.process();
		Transform mesh = World.Output(imp);
		Particle[] p = mesh.GetComponent<ParticleEmitter>().particles;
		Assert.Equal(2, p.Length);
		Assert.Equal(new Vector3(4, 5, 6), p[1].position);
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), mesh.GetComponent<ParticleRenderer>().uvTiles[1]);
		Assert.False(mesh.GetComponent<MeshRenderer>().enabled);
	}

	// Cones fly, fall, shrink, back to the pool, reused.
	[Fact]
	public void PuffConesFlyAndPool()
	{
		EngineHost.Reset();
		World.Pool("Puff");
		Puff.makeManyPuffs(Vector3.zero);
		FlyingCone[] cones = Object.FindObjectsOfType<FlyingCone>();
		Transform t = cones[0].transform;
		EngineHost.RunFrame();
		Assert.True(t.position.y > 0);
		EngineHost.Wait(2);
		float y = t.position.y;
		Assert.True(t.localScale.x < 0.5f);
		EngineHost.Wait(1);
		Assert.True(t.position.y < y);
		EngineHost.Wait(2);
		Assert.Empty(Object.FindObjectsOfType<FlyingCone>());
		Puff.makeManyPuffs(Vector3.zero);
		Assert.Equal(cones, Object.FindObjectsOfType<FlyingCone>());
	}

	// Yaw and pitch follow the axes; pitch stops at 60.
	[Fact]
	public void MouseLookFollowsTheAxes()
	{
		EngineHost.Reset();
		Transform t = World.Live("Head", typeof(MouseLook)).transform;
		EngineHost.SetAxis("Mouse X", 2);
		EngineHost.SetAxis("Mouse Y", 1);
		EngineHost.RunFrame();
		Assert.Equal(345, t.localEulerAngles.x, 2);
		Assert.Equal(30, t.localEulerAngles.y, 2);
		EngineHost.Wait(0.1f);
		Assert.Equal(300, t.localEulerAngles.x, 2);
		Assert.Equal(210, t.localEulerAngles.y, 2);
	}

	// Each F9 writes the next screenshotN.png.
	[Fact]
	public void F9WritesNumberedScreenshots()
	{
		EngineHost.Reset();
		World.DeleteShots();
		World.Live("Shooter", typeof(TakeScreenshot));
		for (int i = 1; i <= 2; i++)
		{
			EngineHost.PressKey(KeyCode.F9);
			EngineHost.RunFrame();
			Assert.True(File.Exists("screenshot" + i + ".png"));
		}
		Assert.False(File.Exists("screenshot3.png"));
		World.DeleteShots();
	}

	// A hover adds 100; the label eases toward it.
	[Fact]
	public void CountUpLabelEases()
	{
		EngineHost.Reset();
		UILabel label = World.Live("Count", typeof(UILabel), typeof(lerpTest)).GetComponent<UILabel>();
		label.SendMessage("OnHover");
		EngineHost.RunFrame();
		Assert.Equal("3", label.text);
		EngineHost.Wait(10);
		Assert.Equal("101", label.text);
	}
}

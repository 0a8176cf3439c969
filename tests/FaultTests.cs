/*
 * Each fact builds a small scene through the World and Play helpers, plays the engine's part by
 * sending messages such as OnTriggerEnter and OnClick by hand, and moves time on with
 * EngineHost.RunFrame, Wait and PressKey before checking positions, velocities, labels, log text
 * or files. Static state outlives a single fact: PlayerPrefs, Motorcycle_Controller.self,
 * CarDisplay.currentCarID, CObjectManager.objects and the coin cache. Several facts therefore
 * start with EngineHost.Reset or PlayerPrefs.DeleteAll, and one sets CollectyCoin.cacheDirty so
 * that the count is read again. Scene.Capture gives a writer whose text the log assertions search.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using F = EventImporter.ImportFormat;

// The rules and branches the gameplay jobs rest on, related cases grouped.
public class FaultTests
{
	// CFlipper: wheels ignored; aims at its target; extends 0, 0.5, 0.875; ready again after 1 s.
	[Fact]
	public void FlipperIgnoresWheelsExtendsAndRearms()
	{
		Motorcycle_Controller car = World.Level();
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(0, 3, 4);
		CFlipper f = World.Make<CFlipper>("Flipper", x => { x.forcedExitSpeed = 10; x.targetObject = target; });
		EngineHost.RunFrame();
		// A collider on an object named wheel_FL is sent first; velocity staying zero shows that
		// such a hit is refused before any speed is given.
		f.SendMessage("OnTriggerEnter", World.Live("wheel_FL", typeof(BoxCollider)).collider);
		Assert.Equal(Vector3.zero, car.body.velocity);
		f.SendMessage("OnTriggerEnter", car.collider);
		// The target sits at (0, 3, 4) from the flipper at the origin, length 5, so the direction
		// is (0, 0.6, 0.8), and times forcedExitSpeed 10 this gives (0, 6, 8).
		Assert.Equal(new Vector3(0, 6, 8), car.body.velocity);
		foreach (float z in new[] { 0, 0.5f, 0.875f })
		{
			Assert.Equal(z, f.transform.position.z, 4);
			EngineHost.RunFrame();
		}
		// Velocity is cleared so that a zero after the next trigger can only mean the flipper
		// refused it while it was still extended.
		car.body.velocity = Vector3.zero;
		f.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(Vector3.zero, car.body.velocity);
		EngineHost.Wait(1);
		Assert.Equal(0f, f.transform.position.z);
		f.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(new Vector3(0, 6, 8), car.body.velocity);
	}

	// CPortal: heading re-applied 11 times; the exit grows and hides; forced, minimum, kept speed.
	[Fact]
	public void PortalHeadingExitAndSpeeds()
	{
		Motorcycle_Controller car = World.Level();
		CPortal exit = World.Portal(null, new Vector3(0, 0, 50), 90);
		CPortal entry = World.Portal(exit, Vector3.zero, 0);
		exit.forcedExitSpeed = 30;
		exit.minimum_forcedExitSpeed = 20;
		EngineHost.RunFrame();
		Assert.Equal(Vector3.zero, exit.transform.localScale);
		entry.SendMessage("OnTriggerEnter", car.collider);
		// Velocity and heading are reset before every frame, so a frame counts only if the portal
		// set both again in that frame: speed 30 along the exit's 90 degree yaw, where forward
		// turns into (1, 0, 0).
		int applied = 0;
		for (int i = 0; i < 20; i++)
		{
			car.body.velocity = Vector3.zero;
			car.transform.eulerAngles = Vector3.zero;
			EngineHost.RunFrame();
			if (car.body.velocity == new Vector3(30, 0, 0) && car.transform.forward == Vector3.right)
				applied++;
		}
		Assert.Equal(11, applied);
		Assert.InRange(exit.transform.localScale.x, 1.3f, 1.485f);
		EngineHost.Wait(1);
		Assert.Equal(Vector3.zero, exit.transform.localScale);
		exit.forcedExitSpeed = 0;
		car.body.velocity = new Vector3(0, 0, 5);
		entry.SendMessage("OnTriggerEnter", car.collider);
		// With forcedExitSpeed at 0 the car's own speed of 5 is below minimum_forcedExitSpeed 20,
		// so it is raised to 20 and sent along the exit heading.
		Assert.Equal(new Vector3(20, 0, 0), car.body.velocity);
		EngineHost.Wait(1.1f);
		car.body.velocity = new Vector3(0, 25, 0);
		entry.SendMessage("OnTriggerEnter", car.collider);
		// A speed of 25, above the minimum, is kept and only turned onto the exit heading, here
		// taken from straight up.
		Assert.Equal(new Vector3(25, 0, 0), car.body.velocity);
	}

	// CObjectManager: a duplicate refused (still one tick a frame), a destroyed object pruned.
	[Fact]
	public void ObjectManagerDuplicatesAndPruning()
	{
		Motorcycle_Controller car = World.Level();
		CFlipper a = World.Make<CFlipper>("A", x => x.forcedExitSpeed = 10);
		CFlipper b = World.Make<CFlipper>("B");
		EngineHost.RunFrame();
		// B is destroyed and one more frame runs before the check, so the manager has a frame in
		// which to drop it from its list.
		Object.Destroy(b.gameObject);
		EngineHost.RunFrame();
		CObjectManager.registerObject(a);
		a.SendMessage("OnTriggerEnter", car.collider);
		EngineHost.RunFrame();
		// 0.5 is the flipper's first step after a trigger, as in the flipper fact; a second tick
		// from the refused duplicate registration would move it further in this frame.
		Assert.Equal(0.5f, a.transform.position.z, 4);
		Assert.Same(a, Assert.Single(CObjectManager.objects));
	}

	// CamEffects: the FOV back to its default after the boost, and at once out of game; a renderer within 200 units back on.
	[Fact]
	public void CameraFovAndCullingLimits()
	{
		GameManager gm = Play.InGame();
		Motorcycle_Controller car = Motorcycle_Controller.self;
		car.boostTime = 3;
		Camera cam = World.Make<CamEffects>("Camera", x => x.camera.fieldOfView = 40, typeof(Camera)).camera;
		// At y = 199 the object lies just inside the 200 unit limit, and its renderer starts off
		// so that only the camera script can turn it back on.
		GameObject near = World.Make<Drawy>("Near", x => { x.transform.position = new Vector3(0, 199, 0); x.renderer.enabled = false; }, typeof(MeshRenderer)).gameObject;
		EngineHost.Wait(10);
		Assert.Equal(0f, car.boostTime);
		Assert.Equal(40, cam.fieldOfView, 0);
		Assert.True(near.renderer.enabled);
		car.boostTime = 3;
		// A second boost is started and allowed one second before the scene change, so the field
		// of view is away from 40 when the garage loads.
		EngineHost.Wait(1);
		gm.loadScene("scene_Garage");
		EngineHost.RunFrame();
		Assert.Equal(40f, cam.fieldOfView);
	}

	// Garage: wrap; car 0 no labels; playCar keeps the car, skips the menu once.
	[Fact]
	public void GarageWrapLabelsAndPlay()
	{
		CarDisplay d = World.Garage();
		World.Button(d.gameObject, "prev").SendMessage("OnClick");
		// Prev from the starting car gives 1 and next from 1 gives 0, so both directions wrap
		// around the ends of the list.
		Assert.Equal(1, CarDisplay.currentCarID);
		GameObject next = World.Button(d.gameObject, "next");
		next.SendMessage("OnClick");
		Assert.Equal(0, CarDisplay.currentCarID);
		Assert.Single(Object.FindObjectsOfType<Motorcycle_Controller>());
		Assert.True(d.btn_play.activeSelf);
		Assert.False(d.btn_buy.activeSelf || d.txt_bought.gameObject.activeSelf || d.txt_unlocked.gameObject.activeSelf || d.txt_locked.gameObject.activeSelf);
		// Raising the driven distance to 5000 makes car 1 show as unlocked on the next switch.
		Instructor.distanceDriven = 5000;
		next.SendMessage("OnClick");
		Assert.Equal("[00FF00]Unlocked![-]", d.infoLabel.text);
		d.btn_play.SendMessage("OnClick");
		Assert.Equal(1, GameManager.cachedVehicleID);
		Assert.Equal(0, Application.loadedLevel);
		// Two UI controllers are made in turn: only the first shows the game and hides the menu,
		// which shows that the skip after playCar is used once.
		for (int i = 0; i < 2; i++)
		{
			GameObject game = new GameObject("game"), menu = new GameObject("menu");
			game.SetActive(false);
			World.Make<UICONTROL>("UI", x => { x.game = game; x.menu = menu; });
			EngineHost.RunFrame();
			Assert.Equal(i == 0, game.activeSelf);
			Assert.Equal(i == 1, menu.activeSelf);
		}
	}

	// NO2: a second trigger does nothing; the count survives a fresh scene; respawns collected.
	[Fact]
	public void CanCountsOnceAndSurvives()
	{
		PlayerPrefs.DeleteAll();
		World.Nos();
		CollectyCoin can = World.Can("c2");
		World.Touch(can);
		GameObject collected = can.subObject;
		World.Touch(can);
		// The same subObject after a second touch shows that the can gave nothing more and made no
		// new object.
		Assert.Same(collected, can.subObject);
		Assert.Equal(5, Object.FindObjectsOfType<FlyingCone>().Length);
		EngineHost.Reset();
		// After the reset the cached count is marked dirty, so 1 must come back from the saved
		// preferences and not from memory.
		CollectyCoin.cacheDirty = true;
		Assert.Equal(1, CollectyCoin.getNumCollectedCoins());
		World.Nos();
		World.Touch(World.Can("c3"));	// another scene's can: the total goes on
		Assert.Equal(2, CollectyCoin.getNumCollectedCoins());
		World.Nos();
		can = World.Can("c2");
		// A can collected in an earlier scene comes back as NosCan5 with its collider off, so it
		// cannot be collected again.
		Assert.Equal("NosCan5", can.subObject.name);
		Assert.False(can.collider.enabled);
	}

	// Combo_Handler: every kind in order; each stunt restarts the 2.28 s; a new combo starts clean.
	[Fact]
	public void ComboOrderIdleEndAndFreshStart()
	{
		EngineHost.Reset();
		Combo_Handler c = World.Combo();
		c.addHit();
		c.addBoost();
		c.addRightRoll();
		c.addFrontFlip();
		c.stuntRegister("Jump", 2);
		c.stuntFinish();
		c.stuntRegister("Loop", 1);
		EngineHost.RunFrame();
		// The text lists the kinds newest first; the asserted 402.00 matches four kinds at 100
		// each plus the finished Jump's 2, with the open Loop's 1 after the plus.
		Assert.Equal("FrontFlip x 1 d Right Roll x 1 e Boost x 1 f Smash x 1 g Jump h [0000FF]Loop[-]", c.bonusText.text);
		Assert.Equal("402.00 + 1.00", c.bonusNumber.text);
		EngineHost.Wait(2);
		c.addHit();
		// The hit 2 s in restarts the idle time, so 2.2 s later (under 2.28) the combo still runs,
		// and 0.2 s more (2.4 in all) ends it.
		EngineHost.Wait(2.2f);
		Assert.True(c.isComboRunning);
		EngineHost.Wait(0.2f);
		Assert.False(c.isComboRunning);
		Assert.Equal("", c.bonusText.text);
		c.stuntRegister("Spin", 0.5f);
		c.addLeftRoll();
		EngineHost.RunFrame();
		Assert.Equal("Left Roll x 1 h [0000FF]Spin[-]", c.bonusText.text);
		// The same figures as above, at one kind: Left Roll gives 100 and the unfinished Spin's
		// 0.5 stands after the plus.
		Assert.Equal("100.00 + 0.50", c.bonusNumber.text);
		EngineHost.Wait(2.4f);
		c.addBackFlip();	// a combo begun by a stunt kind starts clean too
		EngineHost.RunFrame();
		Assert.Equal("100.00 + 0.50", c.bonusNumber.text);
	}

	// CrashLogger: cooldowns; a weak crash starts none; up.y == 0 is flipped; boxes coloured by kind.
	[Fact]
	public void CrashLogCooldownsAndBoxes()
	{
		Transform logger = World.Logger();
		StringWriter log = Scene.Capture();
		Vector3 o = Vector3.zero, fw = Vector3.forward;
		// Force 10 is too weak to log or start a cooldown, so force 20 right after it is logged;
		// that starts the cooldown which hides crash 2 and restore 4.
		CrashLogger.registerCrash(0, o, fw, 10);
		CrashLogger.registerCrash(1, o, fw, 20);
		CrashLogger.registerCrash(2, o, fw, 50);
		// An up vector of forward has y == 0 and is taken as flipped, so restore 3 is logged as
		// CarRestoredFlipped even inside the crash cooldown.
		CrashLogger.registerRestore(3, o, fw, fw);
		CrashLogger.registerRestore(4, o, fw, Vector3.up);
		EngineHost.Wait(2.1f);
		CrashLogger.registerCrash(5, o, fw, 50);
		EngineHost.Wait(3);
		// The last argument false turns the Car prefix into Bike; 3 s after crash 5 the cooldown
		// is over, so this restore is logged.
		CrashLogger.registerRestore(6, o, fw, Vector3.up, false);
		string s = log.ToString();
		foreach (string e in new[] { "PlayerCrashed0", "PlayerCrashed2", "RestoredNormal4" })
			Assert.DoesNotContain(e, s);
		foreach (string e in new[] { "PlayerCrashed1", "CarRestoredFlipped3", "PlayerCrashed5", "BikeRestoredNormal6" })
			Assert.Contains(e, s);
		Color green = new Color(0.42f, 0.8f, 0.42f), blue = new Color(0.4f, 0.2f, 0.8f), pink = new Color(0.8f, 0.2f, 0.4f);
		// One box per logged event in order: crashes 1 and 5 green, the flipped restore blue, the
		// normal restore pink.
		Assert.Equal(new[] { green, blue, green, pink }, Enumerable.Range(0, logger.childCount).Select(i => logger.GetChild(i).renderer.sharedMaterial.color));
	}

	// EventImporter: restore quarter, wrong-length line reported; vectors as boxes, restores 1 long; clearAll.
	[Fact]
	public void ImportFormatsVectorsAndClearing()
	{
		EngineHost.Reset();
		StringWriter log = Scene.Capture();
		// The restore line gives position (1, 2, 3), forward (0, 0, 1) and up (0, -1, 0), and the
		// second line is taken from the crash data.
		EventImporter flipped = World.Importer(F.PlayerRestoredFlipped, "||[[1.00||2.00||3.00||0.00||0.00||1.00||0.00||-1.00||0.00||]],2\n" + World.Crashes.Split('\n')[1]);
		EventImporter vectors = World.Importer(F.PlayerCrashed, World.Crashes);
		vectors.forceVectors = true;
		vectors.vectorMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.forward } };
		flipped.processAll();
		Transform f = World.Output(flipped);
		Assert.Single(f.GetComponent<ParticleEmitter>().particles);
		// A flipped restore uses the tile at (0.5, 0.5), the upper right quarter of the particle
		// texture.
		Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), f.GetComponent<ParticleRenderer>().uvTiles[0]);
		Assert.Contains("Invalid line: 1 length is 9", log.ToString());
		Transform v = World.Output(vectors);
		Transform box = v.GetChild(1);
		Assert.Equal(2, v.childCount);
		Assert.Equal(30f, box.localScale.z);
		Assert.Equal(new Color(0.42f, 0.8f, 0.42f), box.renderer.sharedMaterial.color);
		Assert.False(box.renderer.enabled);
		// Two vertices in the vector mesh for each of the two boxes give 4.
		Assert.Equal(4, v.GetComponent<MeshFilter>().mesh.vertices.Length);
		flipped.forceVectors = true;
		flipped.vectorMesh = vectors.vectorMesh;
		flipped.process();
		Transform restore = World.Output(flipped).GetChild(0);
		Assert.Equal(1f, restore.localScale.z);
		// The restore's forward column is (0, 0, 1) and its up column (0, -1, 0), so a box facing
		// forward shows which column was used.
		Assert.Equal(Vector3.forward, restore.forward);	// the forward column, not the up one
		flipped.clearAll();
		// After clearAll no MeshFilter is left among the active components, the vector meshes
		// included.
		Assert.Empty(Object.FindObjectsOfType<MeshFilter>());
	}

	// TakeScreenshot: an existing screenshot1.png is not overwritten.
	[Fact]
	public void ScreenshotKeepsAnEarlierOne()
	{
		EngineHost.Reset();
		World.DeleteShots();
		// A file named screenshot1.png already exists, so F9 must pick the next free number and
		// leave the earlier text untouched.
		File.WriteAllText("screenshot1.png", "earlier");
		World.Live("Shooter", typeof(TakeScreenshot));
		EngineHost.PressKey(KeyCode.F9);
		EngineHost.RunFrame();
		Assert.Equal("earlier", File.ReadAllText("screenshot1.png"));
		Assert.True(File.Exists("screenshot2.png"));
		World.DeleteShots();
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Special vehicles, landmarks, camera and effects, in rounds played from the menu.
public class GameSceneTests
{
	// A returning player (tutorials seen) with these vehicles bought plays the level.
	static void Play(string level, params string[] bought)
	{
		PlayerPrefs.SetInt("FirstTime", 1);
		AppController.Instance.FirstCrash = AppController.Instance.FirstJam = false;
		foreach (string vehicle in bought)
		{
			ShopItemHandler.Instance.UnlockVehicle(Enum.Parse<ShopItemHandler.Vehicles>(vehicle));
		}
		ShopItemHandler.Instance.UnlockLevel(Enum.Parse<ShopItemHandler.Levels>(level));
		foreach (string line in new[] { "press UIScript_Menu StartMenu", "wait 3", "press UIScript_Menu PlayGame", "wait 1" })
		{
			World.Do(line);
		}
		Assert.Equal("Game_" + level, Application.loadedLevelName);
	}

	static CameraManager Cameras => CameraManager.Instance;

	static GameManager Game => GameManager.Instance;

	static Camera Eye => Cameras.Controller.currentCamera;

	static IEnumerable<VehicleController> Traffic => Lane(0).Concat(Lane(1));

	static List<VehicleController> Lane(int index) => GameScenes.PlayerLanes[index].vehicles.Cast<VehicleController>().ToList();

	static int Red => Game.ShouldStop(Game.playerLanes[0]) ? 0 : 1;

	static float StopAt(VehicleController v) => GameScenes.StopPoint - Game.stoppingDistance - v.GetHalfLength(true);

	// Plays until done(), switching the lights every few seconds (or when the red lane's line nears its start)
	// while no vehicle is crossing.
	static void Drive(Func<bool> done, int seconds = 4)
	{
		for (int frame = 1; !done(); frame++)
		{
			Assert.True(frame < 30 * 240 && !Game.GameOver);
			bool clear = Traffic.All(v => v.stoppedForLight || v.position < StopAt(v) - 1f || v.position - v.GetHalfLength(false) > 86f);
			VehicleController last = Lane(Red).LastOrDefault();
			bool full = last != null && last.position < 30f && last.currentSpeed == 0f;
			World.Do(clear && (full || frame % (30 * seconds) == 0) ? "tap" : "wait 0.03");
		}
	}

	// Drives until the named vehicle enters the junction on green with a car waiting at red (or is that car),
	// then switches the lights: the two crash.
	static VehicleController CrashWith(string name)
	{
		VehicleController entering = null, waiting = null;
		Drive(delegate
		{
			waiting = Lane(Red).FirstOrDefault();
			entering = Lane(1 - Red).LastOrDefault(v => v.position > StopAt(v) + 0.5f && v.position < StopAt(v) + 4f);
			return waiting != null && waiting.stoppedForLight && entering != null && (entering.name.StartsWith(name) || waiting.name.StartsWith(name));
		});
		World.Do("tap");
		World.Do("wait 1");
		VehicleController crashed = entering.name.StartsWith(name) ? entering : waiting;
		Assert.True(Game.GameOver && !crashed.isUnderLaneControl);
		return crashed;
	}

	// Lane 1, red from the start, jams; its waiting line then stands still.
	static void Jam()
	{
		Assert.True(WaitFor(() => Game.TrafficJam, 60f));
		World.Do("wait 1.5");
	}

	// Tap bombs 15 beside lane 1's standing car nearest z (that side on screen), throwing it the other way (+1:
	// east), until done() (at most four, three seconds each).
	static void ThrowFromLane1(float z, float side, Func<bool> done)
	{
		for (int i = 0; i < 4 && !done(); i++)
		{
			VehicleController car = Lane(1).Where(v => v != null && v.rigidbody.velocity == Vector3.zero && OnScreen(-15f * side, v.transform.position.z) != null)
				.OrderBy(v => Mathf.Abs(v.transform.position.z - z)).FirstOrDefault();
			BombAt(-15f * side, car == null ? z : car.transform.position.z);
			WaitFor(done, 3f);
		}
		Assert.True(done());
	}

	// Where the ground at (x, z) shows on the screen, or null; a tap there is a tap bomb.
	static Vector3? OnScreen(float x, float z)
	{
		Vector3 p = Eye.WorldToScreenPoint(new Vector3(x, -0.1f, z));
		return p.x > 0f && p.x < Screen.width && p.y > 0f && p.y < Screen.height && p.z > 0f ? p : (Vector3?)null;
	}

	static void BombAt(float x, float z) => World.Do(FormattableString.Invariant($"tap {OnScreen(x, z).Value.x} {OnScreen(x, z).Value.y}"));

	// Puts the missions with these GIDs in the slots.
	internal static void Missions(params string[] gids)
	{
		for (int i = 0; i < gids.Length; i++)
		{
			typeof(MissionSystem).GetField("activeMissionIndex" + (i + 1), BindingFlags.Static | BindingFlags.NonPublic)
				.SetValue(null, Array.FindIndex(MissionData.Data, m => m.GID == gids[i]));
		}
	}

	static bool WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 0.1f)
		{
			World.Do("wait 0.1");
		}
		return done();
	}

	static bool Sounded(SOUND sound) => ((AudioSource[])Build.Get(Game, "soundSources"))[(int)sound].isPlaying;

	static bool Showing(CameraController.CameraId id) => Cameras.currentCameraId == (int)id;

	static T Part<T>(string name) where T : Component => Commands.FindObject(name).GetComponent<T>();

	// A special vehicle bought comes in the traffic; crashed, it runs its Hit (through ForceBehaviour; the
	// transporter's and the tank's from the collision itself).
	[Theory]
	[InlineData("Digger")]
	[InlineData("FireworksTruck")]
	[InlineData("JetCar")]
	[InlineData("IceCreamVan")]
	[InlineData("CementMixer")]
	[InlineData("Transporter")]
	[InlineData("Tank")]
	public void ACrashedSpecialVehicleRunsItsHit(string name)
	{
		if (World.Isolate(this, new object[] { name })) return;
		Play("Traditional", name);
		VehicleController vehicle = CrashWith(name);
		switch (name)
		{
			case "Digger": // its scoop swings
				Transform scoop = vehicle.GetComponentInChildren<DiggerController>().transform;
				Assert.True(WaitFor(() => Quaternion.Angle(scoop.rotation, vehicle.transform.rotation) > 20f, 3f));
				break;
			case "FireworksTruck": // the rockets fly off and burst
				GameObject[] rockets = (GameObject[])Build.Get(vehicle.GetComponent<FireworksTruckController>(), "fireworks");
				Assert.True(WaitFor(() => rockets.All(r => r == null || r.transform.parent == null), 3f));
				Assert.True(WaitFor(() => rockets.All(r => r == null), 3f) && Host.Objects.Exists(go => go.name.StartsWith("Firework_")));
				break;
			case "JetCar": // the fuel tanks break off, fly and blow up
				JetcarController jet = vehicle.GetComponent<JetcarController>();
				GameObject tank = (GameObject)Build.Get(jet, "go_leftTank");
				Assert.True(WaitFor(() => tank.transform.parent == null && tank.GetComponent<Rigidbody>() != null, 1f));
				Assert.True(WaitFor(() => tank == null && (GameObject)Build.Get(jet, "go_rightTank") == null, 3f));
				break;
			case "IceCreamVan": // the cone is thrown; its collider is on once clear of the van
				Rigidbody cone = vehicle.GetComponent<IceCreamController>().rigidBall;
				Assert.True(!cone.isKinematic && WaitFor(() => cone.GetComponent<SphereCollider>().enabled, 2f));
				Assert.True(Vector3.Distance(cone.transform.position, vehicle.transform.position) > 7f);
				break;
			case "CementMixer": // the drum is thrown off and spills cement
				Transform drum = vehicle.GetComponent<CementMixerController>().transMixer;
				World.Do("wait 0.1");
				Assert.True(!drum.rigidbody.isKinematic && drum.GetComponentInChildren<ParticleSystem>().enableEmission);
				break;
			case "Transporter": // the beams show, the carried cars are fired off
				TransporterController transporter = vehicle.GetComponent<TransporterController>();
				World.Do("wait 0.5");
				Assert.True(transporter.transporterBeams.All(b => b.active) && transporter.transportedCars.All(c => !c.isKinematic));
				break;
			case "Tank": // it shoots the vehicle that hit it; while it aims, the camera's aim lies between the two
				TankVengence gun = vehicle.GetComponent<TankVengence>();
				VehicleController target = gun.target.GetComponent<VehicleController>();
				Assert.True(WaitFor(gun.IsTargetting, 4f));
				Cameras.CollisionObjects.RemoveAll(go => go != vehicle.gameObject);
				Cameras.UpdateAverageCollisionLocation();
				Vector3 aim = Cameras.Controller.collisionCube.transform.position, from = vehicle.transform.position, to = gun.target.position;
				aim.y = from.y = to.y = 0f;
				Assert.True(Vector3.Distance(from, aim) + Vector3.Distance(aim, to) - Vector3.Distance(from, to) < 0.01f);
				Assert.True(target != vehicle && WaitFor(() => target.hasExploded, 4f) && Sounded(SOUND.CANNON));
				break;
		}
	}

	// Bought extras: parked cars become the Sports and Luxury models; an emergency vehicle sounds its siren,
	// flashes; a waiting taxi honks and flashes.
	[Fact]
	public void ParkedCarsEmergencyVehiclesAndTaxisInARound()
	{
		if (World.Isolate(this)) return;
		Play("Traditional", "Police", "Taxi", "Sports", "Luxury");
		Assert.Equal(4, Host.Objects.Count(go => go.GetComponent<VehicleController>()?.isParked == true
			&& go.name == (go.transform.position.x > 0f ? "Sports(Clone)" : "Luxury(Clone)")));

		EmergencyVehicleController police = null;
		Drive(() => (police = Traffic.OfType<EmergencyVehicleController>().FirstOrDefault()) != null);
		World.Do("wait 0.1");
		Assert.True(Sounded(SOUND.SIREN_POLICE));
		EmergencyLightFlasher beacons = police.GetComponent<EmergencyLightFlasher>();
		bool red = false, blue = false;
		Drive(delegate
		{
			red |= police != null && beacons.redLights[0].renderer.enabled;
			blue |= police != null && beacons.blueLights[0].renderer.enabled;
			return police == null || police.position > 120f;
		});
		Assert.True(red && blue);

		// A taxi that has just begun to flash.
		HeadlightFlasher lights = null;
		Drive(() => (lights = Traffic.OfType<TaxiController>().Select(t => t.GetComponent<HeadlightFlasher>())
			.FirstOrDefault(f => (bool)Build.Get(f, "flashHeadlights") && (int)Build.Get(f, "flashes") == 0)) != null, 20);
		Assert.True(Game.taxiTimer > 4f && Sounded(SOUND.BEEEEEEEP));
		Assert.True(WaitFor(() => lights.headlights[0].renderer.enabled, 1f));
	}

	// Tap bombs throw a jammed lane's cars into a landmark: it runs its Logic, reports its HIT_* mission
	// and calls up its camera.
	[Fact]
	public void AVehicleThrownIntoALandmarkSetsItOff()
	{
		if (World.Isolate(this)) return;
		Play("Historic");
		Missions("HIT_TOWERLON");
		Jam();
		Rigidbody brick = Part<Rigidbody>("Brick_1");
		// East into the Tower of London (z -24 to -8).
		ThrowFromLane1(-16f, 1f, () => MissionSystem.GetMissionProgress(0) > 0f);
		Assert.Equal(1f, MissionSystem.GetMissionProgress(0));
		Assert.True(MissionController.Instance.BuildingsHit >= 1 && brick.velocity.magnitude > 5f);
		Assert.True(WaitFor(() => Showing(CameraController.CameraId.CamTOL), 3f));
	}

	// The loading bar on a retry; the FPS counter; the UI camera sized for a phone; after a crash the aim
	// cube follows the crashed vehicles, the camera of their quarter turns to it, a tap bomb shakes it, the
	// crash sparks remove themselves; slow motion.
	[Fact]
	public void TheCamerasFollowTheCrashAndTheEffectsRun()
	{
		if (World.Isolate(this)) return;
		Play("Traditional");
		World.Do("press PauseButton Pause");
		// What Retry does before the scene loads again: the loading panel shows its bar.
		GameNav.Instance.BringInLoading();
		Assert.True(Commands.Shown(Commands.FindObject("LoadingBar")));
		World.Do("press RetryButton Retry");
		World.Do("wait 1");
		Assert.Equal(320f, Part<Camera>("UICamera").orthographicSize);
		Assert.EndsWith(" FPS", HUDFPS.FPSString);
		CrashWith("");
		List<GameObject> sparks = Host.Objects.FindAll(go => go.name == "Sparks(Clone)");
		Assert.NotEmpty(sparks);
		// At the crashed vehicles' average (a frame behind); its zone's camera after the last one's hold.
		Transform cube = Cameras.Controller.collisionCube.transform;
		List<GameObject> crashed = Cameras.CollisionObjects;
		Assert.True(Mathf.Abs(crashed.Average(go => go.transform.position.x) - cube.position.x) + Mathf.Abs(crashed.Average(go => go.transform.position.z) - cube.position.z) < 3f);
		Assert.True(WaitFor(() => Cameras.currentCameraId == 1 + "ABCD".IndexOf(cube.GetComponent<CollisionCube>().currentlyIn), 2f));
		Transform eye = Eye.transform;
		Assert.True(Vector3.Angle(eye.forward, cube.position - eye.position) < 20f);
		Vector3 place = eye.position;
		BombAt(cube.position.x, cube.position.z);
		World.Do("wait 0.1");
		Assert.True(eye.position != place);
		World.Do("wait 2");
		Assert.True(eye.position == place && sparks.All(go => go == null));

		// A big blast's slow motion (MatrixModeOn): time at 0.15, a finer physics step, the matrix camera circling
		// the vehicle; then back; once a round.
		GameObject car = crashed[0];
		Cameras.MatrixModeOn(car);
		World.Do("wait 0.5");
		Assert.True(Time.timeScale == 0.15f && Time.fixedDeltaTime == 0.003f && Showing(CameraController.CameraId.CamMatrix));
		Assert.Equal(21.2f, Vector3.Distance(Eye.transform.position, car.transform.position), 0);
		World.Do("wait 3");
		Assert.True(Time.timeScale == 1f && Time.fixedDeltaTime == 0.02f && !Cameras.IsMatrixMode());
		Cameras.MatrixModeOn(car);
		Assert.False(Cameras.IsMatrixMode());

		// A texture scrolling up on a two-sided board pauses half-way.
		GameObject board = GameScenes.Art("Board", null, Vector3.zero);
		Build.Add<UVScroller>(board, "verticalDirection", UVScroller.VerticalDirection.Up, "doubleSided", true, "ySpeed", 0.2f);
		World.Do("wait 3");
		Assert.Equal(-0.5f, board.renderer.material.mainTextureOffset.y);
	}

	// Piccadilly's boards, hit: each counts towards HIT_PICCADILY, stops scrolling and flickers darker.
	[Fact]
	public void PiccadillyBoardsHitFlickerDarkerAndCountEach()
	{
		if (World.Isolate(this)) return;
		Play("Traditional");
		Missions("HIT_PICCADILY");
		Jam();
		ThrowFromLane1(-16f, -1f, () => MissionSystem.GetMissionProgress(0) > 0f);
		World.Do("wait 1");
		GameObject[] boards = new[] { "Ad_Top", "Ad_Left", "Ad_Right", "Ad_Bottom" }.Select(Commands.FindObject).ToArray();
		Assert.All(boards, ad => Assert.Equal(ad.GetComponent<UVScroller>() == null, ad.renderer.material.color.r < 0.9f));
		Assert.Equal(boards.Count(ad => ad.GetComponent<UVScroller>() == null), MissionSystem.GetMissionProgress(0));
	}

	// Battersea, set off with its camera sequence, shakes that camera as the pressure builds, then blows its
	// chimneys; a car thrown into the Underground is pulled down and gone, and the camera manager is told.
	[Fact]
	public void BatterseaShakesItsCameraAndTheUndergroundSwallowsACar()
	{
		if (World.Isolate(this)) return;
		Play("Tourist");
		Missions("HIT_BATTERSEA", "HIT_SUBWAY");
		Jam();
		Cameras.BatterseaSetOff();
		// What a car hitting it calls.
		Commands.FindObject("BatterseaPowerStation").GetComponentInChildren<Building_Battersea>().Logic();
		World.Do("wait 1");
		Assert.True(MissionSystem.GetMissionProgress(0) == 1f && Showing(CameraController.CameraId.CamBattersea));
		Vector3 at = Eye.transform.position;
		World.Do("wait 0.1");
		Assert.True(Eye.transform.position != at);
		World.Do("wait 4");
		Assert.Equal(4, Host.Objects.Count(go => go.name.StartsWith("Chimney_") && !go.GetComponent<Rigidbody>().isKinematic));
		// Once Battersea's view is over, east into the Underground's entrance (z -32 to -20).
		Assert.True(WaitFor(() => Showing(CameraController.CameraId.CamA), 5f));
		ThrowFromLane1(-26f, 1f, () => MissionSystem.GetMissionProgress(1) > 0f);
		// A car pulled down to the tunnel's end is gone with a crash, and the view is called up.
		Assert.True(WaitFor(() => Part<AudioSource>("Underground").isPlaying, 2f) && WaitFor(() => Cameras.IsUnderground(), 4f));
	}
}

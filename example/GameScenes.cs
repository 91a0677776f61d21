// The game scenes (Game_Traditional, Game_Classic, Game_Historic, Game_Tourist) and the game UI prefab
// (UI/Game/Lorez/LorezGame), built in code as Unity's editor would have saved them: the real scripts of src/,
// named, tagged and laid out as the scripts look them up, serialized fields set before Awake. One builder
// makes the junction every level shares; each level adds its own landmarks (GameLandmarks). Art is a blank
// placeholder.
//
// The junction: two crossing player lanes through the origin, lane 0 driving +x and lane 1 driving +z, each
// 160 long (spawn at -80, the junction at 80, a vehicle scores once past 71%, about 114), with the stop line
// at 76 along the lane; a side road with a non-player lane beyond the end of lane 1; the ground (tag
// "Ground"); the game cameras around the junction; the UI at y = 800.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameScenes
{
	public const float LaneLength = 160f;
	public const float StopPoint = 76f;
	public const float UIHeight = 800f;

	// The player lanes of the last game scene built (lane 0 drives +x, lane 1 drives +z).
	public static LaneController[] PlayerLanes;

	public static void Register()
	{
		GameVehicles.BuildPrefabs();
		GameEffects.BuildPrefabs();
		Host.RegisterResource("UI/Game/Lorez/LorezGame", Host.Asset(GameUI.TouchLayerPrefab));
		Host.RegisterResource("Levels/AlternateTextures/SmashGlass", Texture("SmashGlass"));
		Host.RegisterResource("Vehicles/AlternateTextures/miniDiffuseGreen", Texture("miniDiffuseGreen"));
		Host.RegisterResource("Vehicles/AlternateTextures/miniDiffuseBlue", Texture("miniDiffuseBlue"));
		foreach (string level in new string[] { "Traditional", "Classic", "Historic", "Tourist" })
		{
			string l = level;
			Host.RegisterScene("Game_" + l, delegate { BuildGame(l); });
		}
		Host.RegisterScene("Loading", BuildLoading);
	}

	static Texture Texture(string name)
	{
		Texture texture = new Texture();
		texture.name = name;
		return texture;
	}

	// The scene a build opens with: LoadLevelWithTrunc loads a menu scene picked at random, its bar truncated to the
	// load's progress.
	static void BuildLoading()
	{
		GameObject bar = Build.Obj("LoadBar", null);
		Build.Add<LoadLevelWithTrunc>(bar, "sprite", Build.Add<PackedSprite>(bar));
	}

	//
	// The scene
	//
	static void BuildGame(string level)
	{

		// The UI prefab first: its touch layer is up before any script of the scene asks for input.
		GameObject uiLoad = Build.Obj("UILoad_Game", null);
		Build.Add<UILoad>(uiLoad, "TypeToLoad", UILoad.Type.Game);

		GameObject ground = Build.Obj("Ground", null);
		ground.tag = "Ground";
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.transform.position = new Vector3(0f, -5.1f, 0f);
		Build.Add<Renderer>(ground);
		Build.Box(ground, new Vector3(400f, 10f, 400f), false);

		// The lanes: two crossing player lanes and the side road's non-player lane.
		LaneController lane0 = Lane("Lane_0", 0, true, new Vector3(0f, 2f, 0f), Vector3.right);
		LaneController lane1 = Lane("Lane_1", 1, true, new Vector3(0f, 2f, 0f), Vector3.forward);
		Lane("Lane_SideRoad", 2, false, new Vector3(0f, 2f, 95f), Vector3.left);
		PlayerLanes = new LaneController[] { lane0, lane1 };

		// Emergency vehicles entering the junction's box (EmergencyVehicleController reports it).
		GameObject emergencyZone = Build.Obj("EmergencyZone", null);
		emergencyZone.tag = "EmergencyCollider";
		emergencyZone.layer = 2;
		emergencyZone.transform.position = new Vector3(0f, 2f, 0f);
		Build.Box(emergencyZone, new Vector3(20f, 6f, 20f), true);

		GameUI.Build();

		BuildManager(level, lane0, lane1);

		GameObject missions = Build.Obj("MissionController", null);
		Build.Add<MissionController>(missions);

		GameEffects.BuildManager();

		List<Camera> landmarkCameras = new List<Camera>();
		GameLandmarks.Build(level, landmarkCameras);
		BuildCameras(landmarkCameras);
	}

	// A lane: a unit strip scaled to the lane's length along its local x, turned to drive along direction.
	static LaneController Lane(string name, int index, bool player, Vector3 position, Vector3 direction)
	{
		GameObject go = Build.Obj(name, null);
		go.transform.position = position;
		go.transform.rotation = Quaternion.LookRotation(Vector3.Cross(direction, Vector3.up));
		go.transform.localScale = new Vector3(LaneLength, 1f, 8f);
		Build.Add<Renderer>(go);
		return Build.Add<LaneController>(go,
			"laneIndex", index,
			"playerControlled", player,
			"laneStopPoint", player ? StopPoint : LaneController.DEFAULT_STOP_POINT,
			"excludedVehicles", new VehicleController[0],
			"topSpeed", 30f,
			"minimumSpawnTime", 2f,
			"maximumSpawnTime", 5f,
			"maxVehicles", 10,
			"truckSpawnTime", 1f);
	}

	// The level's traffic (base spawn list) and every shop vehicle, the lanes, a clip per sound and the
	// game-over texts.
	static GameManager BuildManager(string level, LaneController lane0, LaneController lane1)
	{
		List<VehicleController> traffic = new List<VehicleController>();
		// The first entry stands in when a long vehicle is drawn too early (LaneController.GetVehicle).
		traffic.Add(GameVehicles.Get("Hatchback"));
		traffic.Add(GameVehicles.Get("Estate"));
		traffic.Add(GameVehicles.Get("Hatchback"));
		switch (level)
		{
			case "Classic":
				traffic.Add(GameVehicles.Get("Truck"));
				break;
			case "Historic":
				traffic.Add(GameVehicles.Get("Coach"));
				break;
			default:
				traffic.Add(GameVehicles.Get("Truck"));
				traffic.Add(GameVehicles.Get("Coach"));
				break;
		}

		AudioClip[] clips = new AudioClip[Enum.GetValues(typeof(SOUND)).Length];
		foreach (SOUND sound in Enum.GetValues(typeof(SOUND)))
		{
			clips[(int)sound] = Build.Clip(sound.ToString());
		}

		GameObject go = Build.Obj("GameManager", null);
		return Build.Add<GameManager>(go,
			"allowedVehicles", traffic,
			"bike", GameVehicles.Get("Bike"),
			"reliantRobin", GameVehicles.Get("ThreeWheeler"),
			"mini", GameVehicles.Get("Micro"),
			"taxi", GameVehicles.Get("Taxi"),
			"hippieVan", GameVehicles.Get("HippieVan"),
			"whiteVan", GameVehicles.Get("WhiteVan"),
			"luxury", GameVehicles.Get("Luxury"),
			"sports", GameVehicles.Get("Sports"),
			"bentley", GameVehicles.Get("SuperLuxury"),
			"limo", GameVehicles.Get("Limo"),
			"tractor", GameVehicles.Get("Tractor"),
			"londonBus", GameVehicles.Get("Bus"),
			"carTransporter", GameVehicles.Get("Transporter"),
			"tank", GameVehicles.Get("Tank"),
			"ambulance", GameVehicles.Get("Ambulance"),
			"fireTruck", GameVehicles.Get("FireEngine"),
			"policeCar", GameVehicles.Get("Police"),
			"fuelTanker", GameVehicles.Get("FuelTanker"),
			"digger", GameVehicles.Get("Digger"),
			"fireworksTruck", GameVehicles.Get("FireworksTruck"),
			"jetcar", GameVehicles.Get("JetCar"),
			"cementMixer", GameVehicles.Get("CementMixer"),
			"icecreamVan", GameVehicles.Get("IceCreamVan"),
			"playerLanes", new LaneController[] { lane0, lane1 },
			"soundClips", clips,
			"txt_gameOverScore", GameUI.StampScore,
			"txt_gameOverDamage", GameUI.StampDamage,
			"txt_gameOverCash", GameUI.StampCash);
	}

	//
	// Cameras: the default view over the junction, one per corner zone (A-D), the slow-motion orbit, and the
	// level's landmark views, at the indices of CameraController.CameraId; the aim cube starts in zone A.
	//
	static void BuildCameras(List<Camera> landmarkCameras)
	{
		GameObject rig = Build.Obj("GameCameras", null);

		Camera[] list = new Camera[(int)CameraController.CameraId.CamH + 1];
		list[(int)CameraController.CameraId.CamDefault] = GameCamera(rig, "Camera_Default", new Vector3(0f, 60f, -80f), Vector3.zero);
		list[(int)CameraController.CameraId.CamA] = GameCamera(rig, "Camera_A", new Vector3(-45f, 60f, -45f), Vector3.zero);
		list[(int)CameraController.CameraId.CamB] = GameCamera(rig, "Camera_B", new Vector3(45f, 60f, -45f), Vector3.zero);
		list[(int)CameraController.CameraId.CamC] = GameCamera(rig, "Camera_C", new Vector3(45f, 60f, 45f), Vector3.zero);
		list[(int)CameraController.CameraId.CamD] = GameCamera(rig, "Camera_D", new Vector3(-45f, 60f, 45f), Vector3.zero);
		list[(int)CameraController.CameraId.CamMatrix] = GameCamera(rig, "Camera_Matrix", new Vector3(0f, 7f, -20f), Vector3.zero);
		foreach (Camera camera in landmarkCameras)
		{
			camera.transform.parent = rig.transform;
			CameraController.CameraId id = (CameraController.CameraId)Enum.Parse(typeof(CameraController.CameraId), camera.gameObject.name.Replace("Camera_", "Cam"));
			list[(int)id] = camera;
		}
		list[(int)CameraController.CameraId.CamDefault].gameObject.tag = "MainCamera";

		// The aim point the cameras turn to after the round, which CameraManager moves to the crashed vehicles: a
		// small kinematic box, first just under the junction's centre. Its collider sits 100 above it, among the
		// camera zones (a Unity scene keeps the two on a layer of their own), so it meets nothing else.
		GameObject cube = Build.Obj("CollisionCube", null);
		cube.layer = 2;
		cube.transform.position = new Vector3(0f, -1f, 0f);
		Build.Add<Renderer>(cube);
		Build.Box(cube, new Vector3(1f, 1f, 1f), false).center = new Vector3(0f, ZoneHeight, 0f);
		Rigidbody cubeBody = Build.Add<Rigidbody>(cube);
		cubeBody.isKinematic = true;
		Build.Add<CollisionCube>(cube);
		// One zone per quarter, seen by the camera in its corner; A (south-west) also holds the junction.
		Zone("A", -1f, -1f);
		Zone("B", 1f, -1f);
		Zone("C", 1f, 1f);
		Zone("D", -1f, 1f);

		Build.Add<CameraController>(rig,
			"cameraList", new List<Camera>(list),
			"collisionCube", cube);
	}

	public static Camera GameCamera(GameObject parent, string name, Vector3 position, Vector3 lookAt)
	{
		GameObject go = Build.Obj(name, parent);
		go.transform.position = position;
		go.transform.LookAt(lookAt);
		Camera camera = Build.Add<Camera>(go);
		camera.fov = 60f;
		Build.Add<CameraShake>(go);
		return camera;
	}

	const float ZoneHeight = 100f;

	// A camera zone, tagged with its letter (CollisionCube reads the tag of the zone it is in): the quarter on the
	// side (x, z) of the junction, its edges 0.6 past the roads' middle lines, at the height of the cube's collider.
	static void Zone(string letter, float x, float z)
	{
		GameObject zone = Build.Obj("CameraZone_" + letter, null);
		zone.tag = letter;
		zone.layer = 2;
		zone.transform.position = new Vector3(0.6f + x * 100f, ZoneHeight + 8f, 0.6f + z * 100f);
		Build.Box(zone, new Vector3(200f, 30f, 200f), true);
	}

	// An object with a blank renderer at a world position.
	public static GameObject Art(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Build.Obj(name, parent);
		go.transform.position = position;
		Build.Add<Renderer>(go);
		return go;
	}

	public static ParticleSystem Particles(string name, GameObject parent, Vector3 position, bool playOnAwake)
	{
		GameObject go = Build.Obj(name, parent);
		go.transform.position = position;
		ParticleSystem ps = Build.Add<ParticleSystem>(go);
		ps.playOnAwake = playOnAwake;
		ps.loop = false;
		ps.duration = 2f;
		return ps;
	}
}

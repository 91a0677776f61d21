// Each game level's landmarks, built in the junction's four corners by the roadside (8 from the roads' middle
// lines, where a vehicle thrown off the road reaches them), with the parts their scripts move and the cameras
// that show them (named after CameraController.CameraId):
//   Traditional: Buckingham Palace, Piccadilly Circus's four ad boards, the Mayfair car dealer's glass,
//                a phone box and a post box;
//   Classic:     the Queen Victoria pub, scaffolding, a petrol station's two pumps, an archway;
//   Historic:    Big Ben, Nelson's Column, the Tower of London, a police box;
//   Tourist:     Battersea Power Station, the London Eye, an Underground entrance, road signs.
// Every level also has the junction's two traffic lights and four parked cars (ParkedCarUpgrades).
// A landmark whose script has no collision message of its own is hit through CollisionInvoke, as EZ GUI-era
// scenes wired it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameLandmarks
{
	public static void Build(string level, List<Camera> cameras)
	{
		// Inside this class the bare name Build means this method, so every use of the scene
		// helper class is written global::Build. Every object this call makes ends up under the
		// Set_ root, either directly or through the parent a helper is given. A level name not
		// matched below builds no landmarks, but still gets the two traffic lights and the parked
		// cars.
		GameObject set = global::Build.Obj("Set_" + level, null);

		switch (level)
		{
			case "Traditional":
				BuckinghamPalace(set, new Vector3(-18f, 0f, 13f), cameras);
				Piccadilly(set, new Vector3(-12f, 0f, -16f), cameras);
				MayfairGlass(set, new Vector3(16f, 0f, -13f));
				Mission(set, "PhoneBox", MissionCollider.Type.Phonebox, new Vector3(-12f, 0f, -6f), new Vector3(1f, 2.5f, 1f));
				Mission(set, "PostBox", MissionCollider.Type.Postbox, new Vector3(12f, 0f, 6f), new Vector3(0.6f, 1.2f, 0.6f));
				break;
			case "Classic":
				QueenVic(set, new Vector3(-14f, 0f, 13f));
				Scaffolding(set, new Vector3(14f, 0f, 18f), cameras);
				PetrolStation(set, new Vector3(15f, 0f, -14f), cameras);
				Archway(set, new Vector3(-14f, 0f, -12f));
				break;
			case "Historic":
				BigBen(set, new Vector3(-12f, 0f, 12f), cameras);
				NelsonsColumn(set, new Vector3(12f, 0f, 12f), cameras);
				TowerOfLondon(set, new Vector3(16f, 0f, -16f), cameras);
				Mission(set, "PoliceBox", MissionCollider.Type.Policebox, new Vector3(-12f, 0f, -6f), new Vector3(1.2f, 2.8f, 1.2f));
				break;
			case "Tourist":
				Battersea(set, new Vector3(-20f, 0f, 16f), cameras);
				LondonEye(set, new Vector3(15f, 0f, 12f), cameras);
				Underground(set, new Vector3(12f, 0f, -26f), cameras);
				Mission(set, "Signs", MissionCollider.Type.Signs, new Vector3(-12f, 0f, -6f), new Vector3(0.3f, 3f, 2f));
				break;
		}

		// The junction's lights, at each lane's stop line.
		Mission(set, "TrafficLight_Lane0", MissionCollider.Type.TrafficLights, new Vector3(-7f, 0f, -4f), new Vector3(0.6f, 4f, 0.6f));
		Mission(set, "TrafficLight_Lane1", MissionCollider.Type.TrafficLights, new Vector3(4f, 0f, -7f), new Vector3(0.6f, 4f, 0.6f));

		ParkedCars(set);
	}

	//
	// Shared parts
	//

	// A solid block standing on the ground at position (its box from y = 0 up).
	static GameObject Block(GameObject parent, string name, Vector3 position, Vector3 size)
	{
		// The collider is centred on the object's origin in x and z. Only y is moved, so the box
		// rests on position instead of half sinking below it.
		GameObject go = GameScenes.Art(name, parent, position);
		BoxCollider box = global::Build.Box(go, size, false);
		// The size is set by Build.Box, then only the centre is raised by half the height. For a
		// height of 12 the centre is 6, so the box spans y = 0 to 12 above the object.
		box.center = new Vector3(0f, size.y * 0.5f, 0f);
		return go;
	}

	// A loose piece: a box with a rigidbody, kinematic until its landmark lets it go.
	static Rigidbody Piece(GameObject parent, string name, Vector3 position, Vector3 size, float mass, bool kinematic)
	{
		GameObject go = GameScenes.Art(name, parent, position);
		// Unlike Block, the box stays centred on position. A piece at y = 7 with a height of 14
		// therefore spans y = 0 to 14.
		global::Build.Box(go, size, false);
		// The mass goes through Build.Set, which writes the named field by reflection and converts
		// the value to that field's type.
		Rigidbody body = global::Build.Add<Rigidbody>(go, "mass", mass);
		body.isKinematic = kinematic;
		return body;
	}

	// Calls method on script when a collider tagged tag meets the object.
	static CollisionInvoke Invoke(GameObject go, MonoBehaviour script, string tag, string method, bool once)
	{
		// The field names must match CollisionInvoke's own fields exactly. Build.Set throws
		// MissingFieldException for any name it cannot find on the type or its bases.
		return global::Build.Add<CollisionInvoke>(go,
			"Invoking_Script", script,
			"Tag_To_Invoke", tag,
			"Method_To_Invoke", method,
			"invokeOnce", once);
	}

	static void LandmarkCamera(List<Camera> cameras, CameraController.CameraId id, Vector3 landmark)
	{
		// Substring(3) drops the first three characters of the id's name, so CamPalace gives
		// Camera_Palace. Every id passed here starts with Cam, and an id name shorter than three
		// characters would throw.
		string name = "Camera_" + id.ToString().Substring(3);
		// The camera is 25 up, near the junction at a fifth of the landmark's x and z, then
		// stepped sideways along the landmark's direction turned a quarter. For (-18, 0, 13):
		// (-3.6, 25, 2.6) - (13, 0, 18) * 0.6 = (-11.4, 25, -8.2). It looks at (-18, 10, 13).
		Vector3 position = new Vector3(landmark.x * 0.2f, 25f, landmark.z * 0.2f) - new Vector3(landmark.z, 0f, -landmark.x) * 0.6f;
		cameras.Add(GameScenes.GameCamera(null, name, position, landmark + Vector3.up * 10f));
	}

	static List<ParticleSystem> ParticleGroup(GameObject parent, string name, int count, Vector3 position)
	{
		List<ParticleSystem> list = new List<ParticleSystem>();
		for (int i = 0; i < count; i++)
		{
			// The systems are named name_1, name_2 and so on, set 2 apart along +x from position.
			// For a count of 2 at p, they sit at p and p + (2, 0, 0).
			list.Add(GameScenes.Particles(name + "_" + (i + 1), parent, position + new Vector3(i * 2f, 0f, 0f), true));
		}
		return list;
	}

	static List<GameObject> Objects(List<ParticleSystem> systems)
	{
		// Build.Convert turns only arrays from other collections. A List<ParticleSystem> reaching
		// a List<GameObject> field would be passed through unchanged and rejected by SetValue, so
		// the GameObjects are collected here first.
		List<GameObject> list = new List<GameObject>();
		foreach (ParticleSystem ps in systems)
		{
			list.Add(ps.gameObject);
		}
		return list;
	}

	// Street furniture counted by missions; knocked over (no longer kinematic) by the first vehicle, with a
	// clang and a burst of sparks where it was hit.
	static void Mission(GameObject parent, string name, MissionCollider.Type type, Vector3 position, Vector3 size)
	{
		// The solid block comes first, so the rigidbody, mission, sound and particle scripts below
		// all share its collider.
		GameObject go = Block(parent, name, position, size);
		Rigidbody body = global::Build.Add<Rigidbody>(go);
		// Kinematic from the start, so the piece stands still until a collision changes that.
		body.isKinematic = true;
		global::Build.Add<MissionCollider>(go, "type", type);
		global::Build.Add<SoundOnCollision>(go,
			"sounds", new AudioClip[] { global::Build.Clip(name + "_Hit_1"), global::Build.Clip(name + "_Hit_2") },
			"tags", new string[] { "Vehicle" },
			"forceToInvoke", 20f);
		// The spark system is parented under the furniture itself, at the same position.
		global::Build.Add<ParticlesOnCollision>(go,
			"particles", new ParticleSystem[] { GameScenes.Particles("HitSparks", go, position, false) },
			"once", true,
			"Tag_To_Invoke", "Vehicle");
	}

	// Two cars on the east kerb of lane 1's approach, swapped for the Sports model when it is selected in the
	// shop, and two on the west kerb for the Luxury model.
	static void ParkedCars(GameObject parent)
	{
		GameObject go = global::Build.Obj("ParkedCars", parent);
		List<GameObject> one = new List<GameObject>();
		List<GameObject> two = new List<GameObject>();
		// The east cars face 180 degrees and the west cars face 0, with both pairs at z -40 and
		// -54. Each list pairs a hatchback with an estate.
		one.Add(GameVehicles.ParkedInScene("ParkedCar_1", VehicleController.Type.Hatchback, new Vector3(1.8f, 1.5f, 4f), new Vector3(6f, 0f, -40f), 180f).gameObject);
		one.Add(GameVehicles.ParkedInScene("ParkedCar_2", VehicleController.Type.Estate, new Vector3(1.8f, 1.6f, 4.6f), new Vector3(6f, 0f, -54f), 180f).gameObject);
		two.Add(GameVehicles.ParkedInScene("ParkedCar_3", VehicleController.Type.Hatchback, new Vector3(1.8f, 1.5f, 4f), new Vector3(-6f, 0f, -40f), 0f).gameObject);
		two.Add(GameVehicles.ParkedInScene("ParkedCar_4", VehicleController.Type.Estate, new Vector3(1.8f, 1.6f, 4.6f), new Vector3(-6f, 0f, -54f), 0f).gameObject);
		foreach (GameObject car in one)
		{
			// ParkedInScene's own choice of parent is replaced, so all four cars sit under the
			// object that carries ParkedCarUpgrades.
			car.transform.parent = go.transform;
		}
		foreach (GameObject car in two)
		{
			car.transform.parent = go.transform;
		}
		// The lists are passed as List<GameObject> and assigned unconverted when the fields' types
		// accept them.
		global::Build.Add<ParkedCarUpgrades>(go, "UpgradeListOne", one, "UpgradeListTwo", two);
	}

	//
	// Traditional
	//

	static void BuckinghamPalace(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject palace = Block(set, "BuckinghamPalace", at, new Vector3(20f, 12f, 10f));
		List<GameObject> zones = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			GameObject zone = global::Build.Obj("ExplosionZone_" + (i + 1), palace);
			// The palace is 10 deep, centred on at, so its front face is at z -5. The three zones
			// sit on that face at x -6, 0 and 6, 6 up.
			zone.transform.position = at + new Vector3(-6f + i * 6f, 6f, -5f);
			GameScenes.Particles("Fire", zone, zone.transform.position, true);
			GameScenes.Particles("Debris", zone, zone.transform.position, true);
			zones.Add(zone);
		}
		global::Build.Add<Building_BuckinghamPalace>(palace, "particleZones", zones);
		LandmarkCamera(cameras, CameraController.CameraId.CamPalace, at);
	}

	static void Piccadilly(GameObject set, Vector3 at, List<Camera> cameras)
	{
		// The boards cover the face towards lane 1's approach (+x): a wide one at the foot and one at the top, two
		// side by side between them.
		GameObject building = Block(set, "PiccadillyCircus", at, new Vector3(8f, 18f, 14f));
		// The building is 8 wide, so its +x face is at at.x + 4. Each board's box is 1 deep, so at
		// +4.5 it spans 4 to 5, proud of the face.
		GameObject top = Ad(building, "Ad_Top", at + new Vector3(4.5f, 13f, 0f), 12f, false);
		// The side boards are 5 wide at z ±3.5, covering 1 to 6 and -6 to -1 inside the building's
		// 14-deep face.
		GameObject left = Ad(building, "Ad_Left", at + new Vector3(4.5f, 8f, 3.5f), 5f, true);
		GameObject right = Ad(building, "Ad_Right", at + new Vector3(4.5f, 8f, -3.5f), 5f, false);
		GameObject bottom = Ad(building, "Ad_Bottom", at + new Vector3(4.5f, 3f, 0f), 12f, false);
		// The boards exist before the script, so its fields can point at them. The script exists
		// before the Invoke calls below, which need it as their target.
		Building_Piccadilly script = global::Build.Add<Building_Piccadilly>(building,
			"topAd", top,
			"leftAd", left,
			"rightAd", right,
			"bottomAd", bottom,
			"topSparks", Objects(ParticleGroup(top, "Spark", 2, top.transform.position)),
			"leftSparks", Objects(ParticleGroup(left, "Spark", 2, left.transform.position)),
			"rightSparks", Objects(ParticleGroup(right, "Spark", 2, right.transform.position)),
			"bottomSparks", Objects(ParticleGroup(bottom, "Spark", 2, bottom.transform.position)),
			"AS_sparks", new AudioSource[] { global::Build.Audio(building, "Spark_1"), global::Build.Audio(building, "Spark_2") },
			"AS_swing", global::Build.Audio(building, "SignSwing"),
			"sparkSoundDelay", 5f);
		// Each board calls its own Logic method, at most once, when a collider tagged Vehicle
		// meets it.
		Invoke(top, script, "Vehicle", "LogicTop", true);
		Invoke(left, script, "Vehicle", "LogicLeft", true);
		Invoke(right, script, "Vehicle", "LogicRight", true);
		Invoke(bottom, script, "Vehicle", "LogicBottom", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamPicadilly, at);
	}

	// A lit, scrolling ad board on the building's face; the left one hangs free (kinematic until hit).
	static GameObject Ad(GameObject building, string name, Vector3 position, float width, bool hanging)
	{
		GameObject ad = GameScenes.Art(name, building, position);
		// The board's width runs along z, matching the building face it covers.
		global::Build.Box(ad, new Vector3(1f, 4f, width), false);
		global::Build.Add<UVScroller>(ad, "horizontalDirection", UVScroller.HorizontalDirection.Left, "xSpeed", 0.2f, "stopTime", 2f);
		global::Build.Add<Flicker>(ad, "speed", 10f);
		if (hanging)
		{
			Rigidbody body = global::Build.Add<Rigidbody>(ad, "mass", 50f);
			body.isKinematic = true;
		}
		return ad;
	}

	static void MayfairGlass(GameObject set, Vector3 at)
	{
		GameObject dealer = Block(set, "MayfairCarDealer", at, new Vector3(16f, 8f, 10f));
		// The dealer block is 8 tall and its front is at z -5. The sign is a kinematic piece above
		// the roof at y 9, just ahead of that face at -5.5.
		Rigidbody sign = Piece(dealer, "DealerSign", at + new Vector3(0f, 9f, -5.5f), new Vector3(6f, 1.5f, 0.3f), 40f, true);
		global::Build.Add<Building_MayfairGlass>(dealer,
			"signRigid", sign,
			"AS_smash", global::Build.Audio(dealer, "GlassSmash"),
			"AS_sign", global::Build.Audio(dealer, "SignFall"));
	}

	//
	// Classic
	//

	static void QueenVic(GameObject set, Vector3 at)
	{
		GameObject pub = Block(set, "QueenVictoria", at, new Vector3(12f, 9f, 10f));
		global::Build.Add<AudioSource>(pub).clip = global::Build.Clip("PubHit");
		// Three fires along x -3, -1 and 1 at the pub's front (z -5), 5 up.
		List<GameObject> fires = Objects(ParticleGroup(pub, "PubFire", 3, at + new Vector3(-3f, 5f, -5f)));
		global::Build.Add<Building_QueenVic>(pub, "particles", fires);
	}

	static void Scaffolding(GameObject set, Vector3 at, List<Camera> cameras)
	{
		// The frame is 2 deep at z -6, so it spans -7 to -5. That is in front of the building
		// behind it, which spans z -5 to 5.
		GameObject frame = Block(set, "Scaffolding", at + new Vector3(0f, 0f, -6f), new Vector3(12f, 14f, 2f));
		int scaffoldingLayer = LayerMask.NameToLayer("Scaffolding");
		List<Rigidbody> poles = new List<Rigidbody>();
		for (int i = 0; i < 6; i++)
		{
			// Six poles at x -5 to 5 in steps of 2, standing just in front of the frame at z -7.5.
			// Each 14-high box is centred at y 7, so it spans 0 to 14.
			Rigidbody pole = Piece(frame, "Pole_" + (i + 1), at + new Vector3(-5f + i * 2f, 7f, -7.5f), new Vector3(0.3f, 14f, 0.3f), 20f, true);
			// With gravity off, a pole that stops being kinematic only moves under forces and
			// collisions.
			pole.useGravity = false;
			pole.gameObject.layer = scaffoldingLayer;
			poles.Add(pole);
		}
		global::Build.Add<Building_Scaffolding>(frame,
			"rigidbodies", poles,
			"asPoleHit", new AudioSource[] { global::Build.Audio(frame, "PoleHit_1"), global::Build.Audio(frame, "PoleHit_2") });
		Block(set, "Building_Behind_Scaffolding", at, new Vector3(12f, 16f, 10f));
		LandmarkCamera(cameras, CameraController.CameraId.CamScaffolding, at);
	}

	static void PetrolStation(GameObject set, Vector3 at, List<Camera> cameras)
	{
		// A plain object, not a Block, so the station's root has no collider of its own. Only the
		// canopy and the pumps collide.
		GameObject station = global::Build.Obj("PetrolStation", set);
		// Block raises the box from position, so the canopy at y 6 spans 6 to 7, overhead.
		Block(station, "Canopy", at + new Vector3(0f, 6f, 4f), new Vector3(14f, 1f, 6f));
		for (int i = 0; i < 2; i++)
		{
			GameObject pump = Block(station, "Pump_" + (i + 1), at + new Vector3(-4f + i * 8f, 0f, -2f), new Vector3(1.2f, 2.2f, 1f));
			// 800 and 40 are ints. Build.Convert changes them with ChangeType when
			// DelayedExplosion's fields are of another numeric type.
			global::Build.Add<DelayedExplosion>(pump,
				"explosionType", DelayedExplosion.ExplosionType.Large,
				"gasStation", true,
				"force", 800,
				"radius", 40);
		}
		LandmarkCamera(cameras, CameraController.CameraId.CamPetrolStation, at);
	}

	static void Archway(GameObject set, Vector3 at)
	{
		GameObject arch = global::Build.Obj("Archway", set);
		// The piers are 2 wide at x ±5, which leaves an 8-wide opening from -4 to 4 and makes them
		// 8 tall.
		GameObject leftPier = Block(arch, "Pier_Left", at + new Vector3(-5f, 0f, 0f), new Vector3(2f, 8f, 2f));
		global::Build.Add<MissionCollider>(leftPier, "type", MissionCollider.Type.Archway);
		GameObject rightPier = Block(arch, "Pier_Right", at + new Vector3(5f, 0f, 0f), new Vector3(2f, 8f, 2f));
		global::Build.Add<MissionCollider>(rightPier, "type", MissionCollider.Type.Archway);
		// Going over the top of the arch.
		GameObject over = global::Build.Obj("ArchwayOver", arch);
		over.transform.position = at + new Vector3(0f, 10f, 0f);
		// A centred trigger box spanning y 9 to 11 and x -6 to 6, above the 8-tall piers. Being a
		// trigger, it registers vehicles that pass through without stopping them.
		global::Build.Box(over, new Vector3(12f, 2f, 2f), true);
		global::Build.Add<MissionCollider>(over, "type", MissionCollider.Type.ArchwayOver);
	}

	//
	// Historic
	//

	static void BigBen(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject tower = Block(set, "BigBen", at, new Vector3(8f, 60f, 8f));
		global::Build.Add<AudioSource>(tower).clip = global::Build.Clip("Chimes");
		ParticleSystem pigeons = GameScenes.Particles("Pigeons", tower, at + new Vector3(0f, 50f, 0f), false);
		// Both clock faces sit at y 48 on the 8-wide tower, half a unit out from its walls: the
		// front at z -4.5 and the side at x 4.5.
		Rigidbody clockFront = Piece(tower, "Clock_Front", at + new Vector3(0f, 48f, -4.5f), new Vector3(5f, 5f, 0.5f), 100f, true);
		Rigidbody clockSide = Piece(tower, "Clock_Side", at + new Vector3(4.5f, 48f, 0f), new Vector3(0.5f, 5f, 5f), 100f, true);
		Building_BigBen script = global::Build.Add<Building_BigBen>(tower,
			"pigeonSystem", pigeons,
			"audioPercent", 33f,
			"clockRigid", new Rigidbody[] { clockFront, clockSide });
		Invoke(tower, script, "Vehicle", "Logic", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamBigBen, at);
	}

	static void NelsonsColumn(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject plinth = Block(set, "NelsonsColumn", at, new Vector3(8f, 5f, 8f));
		global::Build.Add<AudioSource>(plinth).clip = global::Build.Clip("FirstCrack");

		// The column stands on the plinth in one piece until it lands; then its segments break apart.
		GameObject column = GameScenes.Art("Column", plinth, at + new Vector3(0f, 5f, 0f));
		// The box centre at 15 makes it span 0 to 30 above the column's origin at y 5, so it
		// covers y 5 to 35 in the world.
		BoxCollider columnBox = global::Build.Box(column, new Vector3(2f, 30f, 2f), false);
		columnBox.center = new Vector3(0f, 15f, 0f);
		Rigidbody columnBody = global::Build.Add<Rigidbody>(column, "mass", 800f);
		columnBody.isKinematic = true;
		List<GameObject> charges = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			// The segments are centred at y 10, 20 and 30 with a height of 10, tiling the column's
			// 5 to 35 exactly.
			GameObject segment = GameScenes.Art("Segment_" + (i + 1), column, at + new Vector3(0f, 10f + i * 10f, 0f));
			global::Build.Box(segment, new Vector3(2f, 10f, 2f), false);
			// The charges are parented to the plinth, not the column, so they stay where they were
			// placed when the column moves.
			GameObject charge = global::Build.Obj("SplitCharge_" + (i + 1), plinth);
			charge.transform.position = at + new Vector3(0.5f, 10f + i * 10f, 0.5f);
			charges.Add(charge);
		}
		// Nelson stands at y 36, just above the column's top at 35.
		GameObject nelson = GameScenes.Art("Nelson", column, at + new Vector3(0f, 36f, 0f));

		Building_NelsonsColumn script = global::Build.Add<Building_NelsonsColumn>(plinth,
			"AS_landCrack", global::Build.Audio(plinth, "LandCrack"),
			"fallingColumn", columnBody,
			"dustSystems", new ParticleSystem[] {
				GameScenes.Particles("Dust_1", plinth, at + new Vector3(0f, 0f, -20f), false),
				GameScenes.Particles("Dust_2", plinth, at + new Vector3(0f, 0f, -30f), false) },
			"splitColumnExplosiveObjects", charges);
		Invoke(plinth, script, "Vehicle", "Logic", true);
		// The column's own CollisionInvoke calls GroundLogic once, when it meets a collider tagged
		// Ground.
		Invoke(column, script, "Ground", "GroundLogic", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamNelsons, at);
	}

	static void TowerOfLondon(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject tower = Block(set, "TowerOfLondon", at, new Vector3(16f, 16f, 16f));
		GameObject blast = global::Build.Obj("ExplosionPosition", tower);
		blast.transform.position = at + new Vector3(0f, 10f, 0f);
		// The battlements: loose bricks along the top.
		List<Rigidbody> bricks = new List<Rigidbody>();
		for (int i = 0; i < 8; i++)
		{
			float along = -7f + i * 2f;
			// Eight bricks at x -7 to 7 in steps of 2, alternating between the z -7.5 and z 7.5
			// edges of the 16-wide roof, at y 16.8. They are not kinematic, so physics moves them
			// from the start.
			bricks.Add(Piece(tower, "Brick_" + (i + 1), at + new Vector3(along, 16.8f, i % 2 == 0 ? -7.5f : 7.5f), new Vector3(1.5f, 1.5f, 1f), 30f, false));
		}
		Building_TOL script = global::Build.Add<Building_TOL>(tower, "explosionPosition", blast, "bricks", bricks);
		Invoke(tower, script, "Vehicle", "Logic", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamTOL, at);
	}

	//
	// Tourist
	//

	static void Battersea(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject station = Block(set, "BatterseaPowerStation", at, new Vector3(24f, 20f, 16f));
		List<Rigidbody> chimneys = new List<Rigidbody>();
		List<GameObject> zones = new List<GameObject>();
		// The script is added first, empty, so each chimney's CollisionInvoke below can target it.
		// Its fields are filled by SetAll once the chimneys and zones exist.
		Building_Battersea script = global::Build.Add<Building_Battersea>(station);
		for (int i = 0; i < 4; i++)
		{
			// i = 0 to 3 gives the corners (-10, -6), (10, -6), (-10, 6) and (10, 6) around at.
			Vector3 corner = at + new Vector3(i % 2 == 0 ? -10f : 10f, 0f, i < 2 ? -6f : 6f);
			// The base at 20.1 sits just above the roof at 20, so the chimney's box starts clear
			// of the station's box. It then rises 16, to 36.1.
			GameObject chimney = GameScenes.Art("Chimney_" + (i + 1), station, corner + new Vector3(0f, 20.1f, 0f));
			BoxCollider box = global::Build.Box(chimney, new Vector3(2f, 16f, 2f), false);
			box.center = new Vector3(0f, 8f, 0f);
			Rigidbody body = global::Build.Add<Rigidbody>(chimney, "mass", 200f);
			body.isKinematic = true;
			// The once flag is false, so HitTheDeck is called on every ground contact, not just
			// the first.
			Invoke(chimney, script, "Ground", "HitTheDeck", false);
			chimneys.Add(body);
			GameObject zone = global::Build.Obj("SteamZone_" + (i + 1), station);
			// Each steam zone is at y 36, at the top of its chimney.
			zone.transform.position = corner + new Vector3(0f, 36f, 0f);
			GameScenes.Particles("Steam", zone, zone.transform.position, true);
			zones.Add(zone);
		}
		global::Build.SetAll(script,
			"chimneys", chimneys,
			"particleZones", zones,
			"buildUpTime", 2.5f,
			"AS_pressure", global::Build.Audio(station, "Pressure"),
			"AS_chimney", global::Build.Audio(station, "ChimneyBlow"),
			"AS_land", global::Build.Audio(station, "ChimneyLand"));
		Invoke(station, script, "Vehicle", "Logic", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamBattersea, at);
	}

	static void LondonEye(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject eye = global::Build.Obj("LondonEye", set);
		eye.transform.position = at;
		// Only the support collides with vehicles, and its CollisionInvoke starts the script's
		// Logic.
		GameObject support = Block(eye, "Support", at, new Vector3(6f, 4f, 6f));

		GameObject wheel = GameScenes.Art("Wheel", eye, at + new Vector3(0f, 20f, 0f));
		Animation roll = global::Build.Add<Animation>(wheel);
		AnimationClip clip = new AnimationClip(4f);
		clip.name = "WheelRoll";
		roll.clip = clip;
		for (int i = 0; i < 16; i++)
		{
			float angle = i * Mathf.PI * 2f / 16f;
			// Sixteen pods on a circle of radius 15 in the x-y plane around the wheel's centre at
			// height 20. For i = 4, the angle is π/2, giving at + (0, 35, 0).
			GameObject pod = GameScenes.Art("Pod_" + (i + 1), wheel, at + new Vector3(Mathf.Cos(angle) * 15f, 20f + Mathf.Sin(angle) * 15f, 0f));
			global::Build.Add<Building_LondonEye_Pod>(pod);
		}

		List<GameObject> sparks = Objects(ParticleGroup(eye, "Spark", 4, at + new Vector3(-3f, 5f, 0f)));
		ParticleSystem trail = GameScenes.Particles("TrailSpark", eye, at, true);
		// rotationSpeed is 30 and at most 10 pods are released, as set in the script's fields.
		Building_LondonEye script = global::Build.Add<Building_LondonEye>(eye,
			"AS_podSnap", global::Build.Audio(eye, "PodSnap"),
			"AS_roll", global::Build.Audio(eye, "WheelRoll"),
			"wheel", wheel,
			"trailSpark", trail.gameObject,
			"sparks", sparks,
			"rotationSpeed", 30f,
			"MAX_releasedPods", 10);
		Invoke(support, script, "Vehicle", "Logic", true);
		LandmarkCamera(cameras, CameraController.CameraId.CamLondonEye, at);
	}

	static void Underground(GameObject set, Vector3 at, List<Camera> cameras)
	{
		GameObject entrance = Block(set, "Underground", at, new Vector3(8f, 8f, 12f));
		global::Build.Add<AudioSource>(entrance).clip = global::Build.Clip("UndergroundCrash");
		GameObject target = global::Build.Obj("TunnelEnd", entrance);
		// The tunnel's end inside the entrance, within reach of a car caught at its face: the stand-in physics
		// keeps the thrown car's speed, which the pull towards a farther end could not overcome.
		target.transform.position = at + new Vector3(0f, 4f, 0f);
		// The dust systems sit 3 in front of the entrance's face, at x -2 and 2, 1 up.
		global::Build.Add<Building_Underground>(entrance,
			"particles", new ParticleSystem[] {
				GameScenes.Particles("Dust_1", entrance, at + new Vector3(-2f, 1f, -3f), false),
				GameScenes.Particles("Dust_2", entrance, at + new Vector3(2f, 1f, -3f), false) },
			"targetLocation", target);
		LandmarkCamera(cameras, CameraController.CameraId.CamUnderground, at);
	}
}

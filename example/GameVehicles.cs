// The game scenes' vehicle prefabs, built in code as Unity's editor would have saved them: a body with a box
// collider, a rigidbody and an alarm AudioSource, the VehicleController of its type (TaxiController and
// EmergencyVehicleController for those types) with its serialized fields, a shadow, wheels named "wheel...",
// indicator lights, and each special vehicle's own script with its parts. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static registry of every lane vehicle prefab, keyed by the GameObject name given to Car, so a
/// lookup uses that name and not the type: the ReliantRobin type is stored under "ThreeWheeler" and
/// the jet car under "JetCar".
/// </summary>
public static class GameVehicles
{
	// The prefabs by name (assets: Instantiate makes the live copies).
	public static readonly Dictionary<string, VehicleController> Prefabs = new Dictionary<string, VehicleController>();

	// Built once per Register, in asset mode.
	public static void BuildPrefabs()
	{
		// Emptied first so a second Register starts from nothing; Add alone would overwrite
		// same-named entries, but it would leave behind any name a rebuild no longer adds.
		Prefabs.Clear();
		// The delegate's return value is not used; each vehicle reaches Prefabs as a side effect
		// of the Add calls and assignments inside it.
		Host.Asset(delegate
		{
			// Car's arguments in order: name, type, body size (width x, height y, length z),
			// rigidbody mass, maxPoints, minPoints, playValue, acceleration, explosion size and
			// explosionDamageThreshold. For example, the Hatchback is 1.8 wide, 1.5 high and 4
			// long, with mass 4, points 100 down to 10, play value 38 and threshold 40.
			Add(Car<VehicleController>("Hatchback", VehicleController.Type.Hatchback, new Vector3(1.8f, 1.5f, 4f), 4, 100, 10, 38, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			Add(Car<VehicleController>("Estate", VehicleController.Type.Estate, new Vector3(1.8f, 1.6f, 4.6f), 4.4f, 100, 10, 38, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			Add(Car<VehicleController>("Truck", VehicleController.Type.Truck, new Vector3(2.5f, 3.5f, 9f), 16, 200, 20, 70, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60));
			Add(Car<VehicleController>("Coach", VehicleController.Type.Coach, new Vector3(2.5f, 3.4f, 12f), 18, 220, 22, 75, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60));

			Add(Car<VehicleController>("Bike", VehicleController.Type.Bike, new Vector3(0.8f, 1.6f, 2.2f), 1.2f, 80, 10, 30, VehicleController.AccelerationType.Sports, VehicleController.ExplosionType.Small, 30));
			Add(Car<VehicleController>("ThreeWheeler", VehicleController.Type.ReliantRobin, new Vector3(1.4f, 1.5f, 3.2f), 2.4f, 120, 12, 45, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 30));
			Add(Car<VehicleController>("Micro", VehicleController.Type.Mini, new Vector3(1.6f, 1.4f, 3.2f), 3.2f, 100, 10, 40, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			// The taxi needs TaxiController and headlights, so it is built by its own method
			// rather than by a plain Car call.
			Add(Taxi());
			// Musical adds the tune and note particles to the finished car and returns the same
			// controller, so the Add call can take it directly.
			Add(Musical(Car<VehicleController>("HippieVan", VehicleController.Type.HippieVan, new Vector3(1.9f, 2.2f, 4.6f), 6, 120, 12, 50, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40), "HippieTune"));
			Add(Car<VehicleController>("WhiteVan", VehicleController.Type.WhiteVan, new Vector3(2f, 2.3f, 5f), 6.4f, 110, 11, 45, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			Add(Car<VehicleController>("Luxury", VehicleController.Type.LuxuryCar, new Vector3(1.9f, 1.5f, 4.9f), 5.2f, 140, 14, 60, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			Add(Musical(Car<VehicleController>("Sports", VehicleController.Type.SportsCar, new Vector3(1.9f, 1.2f, 4.4f), 4.4f, 150, 15, 65, VehicleController.AccelerationType.Sports, VehicleController.ExplosionType.Small, 40), "SportsTune"));
			Add(Car<VehicleController>("SuperLuxury", VehicleController.Type.Bentley, new Vector3(2f, 1.5f, 5.2f), 6, 170, 17, 80, VehicleController.AccelerationType.Sports, VehicleController.ExplosionType.Small, 40));
			Add(Car<VehicleController>("Limo", VehicleController.Type.Limo, new Vector3(2f, 1.5f, 7.5f), 8, 160, 16, 75, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Large, 50));
			Add(Car<VehicleController>("Tractor", VehicleController.Type.Tractor, new Vector3(2.2f, 2.8f, 4f), 10, 130, 13, 55, VehicleController.AccelerationType.Tractor_Tank, VehicleController.ExplosionType.Small, 50));
			Add(Car<VehicleController>("Bus", VehicleController.Type.Bus, new Vector3(2.5f, 4.4f, 10.5f), 18, 250, 25, 80, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60));
			Add(Transporter());
			Add(Tank());
			// All three emergency vehicles share Type.Emergency, so only their names and the
			// service field tell them apart.
			Add(Emergency("Ambulance", EmergencyVehicleController.EMERGENCY_SERVICE.AMBULANCE, new Vector3(2.1f, 2.7f, 5.6f), 8, VehicleController.AccelerationType.Heavy));
			Add(Emergency("FireEngine", EmergencyVehicleController.EMERGENCY_SERVICE.FIRE, new Vector3(2.5f, 3.2f, 8.5f), 14, VehicleController.AccelerationType.Heavy));
			Add(Emergency("Police", EmergencyVehicleController.EMERGENCY_SERVICE.POLICE, new Vector3(1.9f, 1.5f, 4.8f), 4.8f, VehicleController.AccelerationType.Sports));
			Add(Car<VehicleController>("FuelTanker", VehicleController.Type.Tanker, new Vector3(2.5f, 3.5f, 12f), 20, 240, 24, 85, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60));
			Add(Digger());
			Add(FireworksTruck());
			Add(Jetcar());
			Add(CementMixer());
			Add(IceCreamVan());

			// The parked models ParkedCarUpgrades loads from Resources (Vehicles/Sports, Vehicles/Luxury).
			Prefabs["Parked_Sports"] = Parked(Car<VehicleController>("Sports", VehicleController.Type.SportsCar, new Vector3(1.9f, 1.2f, 4.4f), 4.4f, 150, 15, 65, VehicleController.AccelerationType.Sports, VehicleController.ExplosionType.Small, 40));
			Prefabs["Parked_Luxury"] = Parked(Car<VehicleController>("Luxury", VehicleController.Type.LuxuryCar, new Vector3(1.9f, 1.5f, 4.9f), 5.2f, 140, 14, 60, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
			return null;
		});
		// Reads keys that are set inside the delegate, so it only works after Host.Asset has run
		// that delegate; if a key is missing, the Dictionary indexer throws KeyNotFoundException.
		Host.RegisterResource("Vehicles/Sports", Prefabs["Parked_Sports"].gameObject);
		Host.RegisterResource("Vehicles/Luxury", Prefabs["Parked_Luxury"].gameObject);
	}

	static void Add(VehicleController vehicle)
	{
		// When a name repeats, the later vehicle silently replaces the earlier one.
		Prefabs[vehicle.gameObject.name] = vehicle;
	}

	public static VehicleController Get(string name)
	{
		// An unknown name throws KeyNotFoundException instead of returning null, so the name must
		// match the GameObject name exactly, including case.
		return Prefabs[name];
	}

	//
	// The common body
	//

	// A vehicle facing +z, standing on y = 0: body renderer, box collider, rigidbody, alarm source, shadow,
	// wheels, indicators, and the controller of type T with the scoring and look fields.
	public static T Car<T>(string name, VehicleController.Type type, Vector3 size, float mass, int maxPoints, int minPoints, int playValue,
		VehicleController.AccelerationType acceleration, VehicleController.ExplosionType explosion, float explosionThreshold) where T : VehicleController
	{
		// A null parent makes the body a root object; every other part of the vehicle is parented
		// under it.
		GameObject go = Build.Obj(name, null);
		go.tag = "Vehicle";
		Build.Add<Renderer>(go);
		BoxCollider box = Build.Box(go, size, false);
		// Lifting the collider by half its height puts its base on y = 0. For example, the Truck
		// is 3.5 high, so the center is at 1.75 and the box spans y 0 to 3.5.
		box.center = new Vector3(0f, size.y * 0.5f, 0f);
		// Build.Add takes alternating field names and values, and those values become the
		// component's serialized fields.
		Build.Add<Rigidbody>(go, "mass", mass);
		AudioSource alarm = Build.Add<AudioSource>(go);
		// Each vehicle gets its own alarm clip named after it, for example "Taxi_Alarm".
		alarm.clip = Build.Clip(name + "_Alarm");

		GameObject shadow = Build.Obj("Shadow", go);
		Build.Add<Renderer>(shadow);

		float halfWidth = size.x * 0.5f;
		float halfLength = size.z * 0.5f;
		// Only the Bike gets two wheels on the center line. Its 2.2 length gives halfLength 1.1,
		// which puts the wheels at z 0.7 and z -0.7.
		if (type == VehicleController.Type.Bike)
		{
			Wheel(go, "wheel_front", new Vector3(0f, 0.35f, halfLength - 0.4f));
			Wheel(go, "wheel_rear", new Vector3(0f, 0.35f, -halfLength + 0.4f));
		}
		else
		{
			// Four-wheel layout: wheels sit at the body's side faces and at 60% of half the
			// length. For the Hatchback, halfWidth 0.9 and halfLength 2 place them at x ±0.9 and z
			// ±1.2, all at height 0.4.
			Wheel(go, "wheel_front_left", new Vector3(-halfWidth, 0.4f, halfLength * 0.6f));
			Wheel(go, "wheel_front_right", new Vector3(halfWidth, 0.4f, halfLength * 0.6f));
			Wheel(go, "wheel_rear_left", new Vector3(-halfWidth, 0.4f, -halfLength * 0.6f));
			Wheel(go, "wheel_rear_right", new Vector3(halfWidth, 0.4f, -halfLength * 0.6f));
		}

		List<GameObject> indicators = new List<GameObject>();
		// The indicators sit on the front face (z = halfLength) at 40% of the body height. For the
		// Hatchback that is y 0.6 and z 2.
		indicators.Add(Light(go, "Indicator_Left", new Vector3(-halfWidth, size.y * 0.4f, halfLength)));
		indicators.Add(Light(go, "Indicator_Right", new Vector3(halfWidth, size.y * 0.4f, halfLength)));
		// The flasher receives the two lamps as a list. Light creates them with their renderers
		// off, so they start dark.
		Build.Add<IndicatorFlasher>(go, "indicatorLights", indicators);

		// Paint picked at random for these types (VehicleController.SetVehicleColour).
		if (type == VehicleController.Type.Hatchback || type == VehicleController.Type.Limo || type == VehicleController.Type.Estate || type == VehicleController.Type.WhiteVan)
		{
			Build.Add<VehicleColours>(go);
		}

		// Wrecked look: a dark grey for the body, with the wheels a shade darker still.
		Material destroyed = new Material();
		destroyed.name = name + "_Destroyed";
		destroyed.color = new Color(0.15f, 0.15f, 0.15f, 1f);
		Material wheelDestroyed = new Material();
		wheelDestroyed.name = name + "_WheelDestroyed";
		wheelDestroyed.color = new Color(0.1f, 0.1f, 0.1f, 1f);

		// The controller is added last, after the shadow and materials it references exist.
		// materialList is an empty array, not null. Both stop gaps are fixed at 0.5 for every
		// vehicle.
		T vehicle = Build.Add<T>(go,
			"type", type,
			"accelerationType", acceleration,
			"shadow", shadow,
			"materialList", new Material[0],
			"materialDestroyed", destroyed,
			"materialWheelDestroyed", wheelDestroyed,
			"maxPoints", maxPoints,
			"minPoints", minPoints,
			"playValue", playValue,
			"explosionType", explosion,
			"explosionDamageThreshold", explosionThreshold,
			"stopGapFront", 0.5f,
			"stopGapBehind", 0.5f);
		return vehicle;
	}

	static GameObject Wheel(GameObject vehicle, string name, Vector3 localPosition)
	{
		GameObject wheel = Build.Obj(name, vehicle);
		wheel.transform.localPosition = localPosition;
		Build.Add<Renderer>(wheel);
		return wheel;
	}

	// A lamp: a renderer switched on and off by the flashers.
	static GameObject Light(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject light = Build.Obj(name, parent);
		light.transform.localPosition = localPosition;
		Renderer renderer = Build.Add<Renderer>(light);
		// Lamps are saved switched off, and only the flashers turn them on.
		renderer.enabled = false;
		return light;
	}

	static ParticleSystem Particles(GameObject parent, string name, bool playOnAwake)
	{
		GameObject go = Build.Obj(name, parent);
		ParticleSystem ps = Build.Add<ParticleSystem>(go);
		// Callers choose this flag: the music notes are built with false and wait to be played,
		// while the cement and firework trails are built with true.
		ps.playOnAwake = playOnAwake;
		return ps;
	}

	// A vehicle with its own tune (played by a lane's vehicle now and then) and the notes shown while it plays.
	static VehicleController Musical(VehicleController vehicle, string tune)
	{
		Particles(vehicle.gameObject, "MusicNotes", false);
		// Set writes the serialized customMusic field on a controller that Car has already added.
		Build.Set(vehicle, "customMusic", Build.Clip(tune));
		return vehicle;
	}

	// A car standing at the kerb: out of any lane, alarm armed.
	static VehicleController Parked(VehicleController vehicle)
	{
		// These fields are written directly on the controller, after Car's serialized values are
		// in place.
		vehicle.isParked = true;
		vehicle.isUnderLaneControl = false;
		// A laneIndex of -1 places the car in no lane, to match isUnderLaneControl being false.
		vehicle.laneIndex = -1;
		return vehicle;
	}

	// A parked car built straight into a scene (not an asset).
	public static VehicleController ParkedInScene(string name, VehicleController.Type type, Vector3 size, Vector3 position, float yRotation)
	{
		// Every scene-parked car gets the Hatchback's mass, scoring, acceleration and explosion
		// values, whatever type and size it is given.
		VehicleController vehicle = Parked(Car<VehicleController>(name, type, size, 4, 100, 10, 38, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40));
		vehicle.transform.position = position;
		// The only rotation is about y, which keeps the car upright on the ground plane.
		vehicle.transform.rotation = Quaternion.Euler(0f, yRotation, 0f);
		return vehicle;
	}

	//
	// The vehicles with more parts
	//

	static VehicleController Taxi()
	{
		// Car<TaxiController> makes the taxi's controller a TaxiController, in place of the plain
		// VehicleController.
		TaxiController taxi = Car<TaxiController>("Taxi", VehicleController.Type.Taxi, new Vector3(1.8f, 1.7f, 4.4f), 4.4f, 110, 10, 45, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40);
		List<GameObject> headlights = new List<GameObject>();
		// The headlights are at z 2.2, which is half the taxi's 4.4 length, so they sit on its
		// front face.
		headlights.Add(Light(taxi.gameObject, "Headlight_Left", new Vector3(-0.7f, 0.8f, 2.2f)));
		headlights.Add(Light(taxi.gameObject, "Headlight_Right", new Vector3(0.7f, 0.8f, 2.2f)));
		Build.Add<HeadlightFlasher>(taxi.gameObject, "headlights", headlights);
		return taxi;
	}

	static VehicleController Emergency(string name, EmergencyVehicleController.EMERGENCY_SERVICE service, Vector3 size, float mass, VehicleController.AccelerationType acceleration)
	{
		// The emergency vehicles share fixed scoring (150 down to 15, play value 60) and a Large
		// explosion at threshold 50; only size, mass and acceleration vary between them.
		EmergencyVehicleController vehicle = Car<EmergencyVehicleController>(name, VehicleController.Type.Emergency, size, mass, 150, 15, 60, acceleration, VehicleController.ExplosionType.Large, 50);
		// Assigned after Car returns, so this overrides whatever the controller's serialized
		// service value was.
		vehicle.service = service;
		List<GameObject> red = new List<GameObject>();
		List<GameObject> blue = new List<GameObject>();
		// The beacons stand on the roof (y = size.y), one to each side of center.
		red.Add(Light(vehicle.gameObject, "Beacon_Red", new Vector3(-0.4f, size.y, 0f)));
		blue.Add(Light(vehicle.gameObject, "Beacon_Blue", new Vector3(0.4f, size.y, 0f)));
		Build.Add<EmergencyLightFlasher>(vehicle.gameObject, "redLights", red, "blueLights", blue);
		return vehicle;
	}

	static VehicleController Transporter()
	{
		VehicleController vehicle = Car<VehicleController>("Transporter", VehicleController.Type.Transporter, new Vector3(2.5f, 4f, 16f), 20, 260, 26, 90, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60);
		// The cars on the decks ride along (kinematic) until a crash fires them off.
		List<Rigidbody> cars = new List<Rigidbody>();
		// Three carried cars. With i = 0, 1 and 2 they sit at (y 1.6, z 5), (y 3.2, z 0) and (y
		// 1.6, z -5): the middle car rides high and all three lie inside the 16-long body.
		for (int i = 0; i < 3; i++)
		{
			GameObject car = Build.Obj("CarriedCar_" + (i + 1), vehicle.gameObject);
			car.transform.localPosition = new Vector3(0f, i == 1 ? 3.2f : 1.6f, 5f - i * 5f);
			Build.Add<Renderer>(car);
			Rigidbody body = Build.Add<Rigidbody>(car, "mass", 4f);
			// While kinematic, physics does not move the cars, so they stay parented to the deck
			// until TransporterController releases them.
			body.isKinematic = true;
			cars.Add(body);
		}
		List<GameObject> beams = new List<GameObject>();
		for (int i = 0; i < 2; i++)
		{
			GameObject beam = Build.Obj("Beam_" + (i + 1), vehicle.gameObject);
			// The two beams sit at z 3 and z -3, both at height 2.4.
			beam.transform.localPosition = new Vector3(0f, 2.4f, 3f - i * 6f);
			Build.Add<Renderer>(beam);
			beams.Add(beam);
		}
		Build.Add<TransporterController>(vehicle.gameObject, "transportedCars", cars, "transporterBeams", beams);
		return vehicle;
	}

	static VehicleController Tank()
	{
		// The heaviest vehicle (mass 40) also has the highest explosionDamageThreshold at 80.
		VehicleController vehicle = Car<VehicleController>("Tank", VehicleController.Type.Tank, new Vector3(3.4f, 2.6f, 7.5f), 40, 300, 30, 100, VehicleController.AccelerationType.Tractor_Tank, VehicleController.ExplosionType.Large, 80);
		GameObject turret = Build.Obj("Turret", vehicle.gameObject);
		turret.transform.localPosition = new Vector3(0f, 2.2f, 0f);
		Build.Add<Renderer>(turret);
		GameObject flash = Build.Obj("MuzzleFlash", turret);
		// The flash is a child of the turret, 5 units ahead on its local z, so it follows the
		// turret when it turns.
		flash.transform.localPosition = new Vector3(0f, 0f, 5f);
		Renderer muzzle = Build.Add<Renderer>(flash);
		Build.Add<TankVengence>(vehicle.gameObject, "turret", turret.transform, "muzzleFlash", muzzle);
		return vehicle;
	}

	static VehicleController Digger()
	{
		VehicleController vehicle = Car<VehicleController>("Digger", VehicleController.Type.Digger, new Vector3(2.5f, 3.5f, 6.5f), 16, 180, 18, 70, VehicleController.AccelerationType.Tractor_Tank, VehicleController.ExplosionType.Large, 60);
		GameObject arm = Build.Obj("Scoop", vehicle.gameObject);
		arm.transform.localPosition = new Vector3(0f, 2f, 3.5f);
		Build.Add<Renderer>(arm);
		// DiggerController goes on the scoop object, not on the vehicle body as the other special
		// scripts do.
		Build.Add<DiggerController>(arm, "speed", 60f, "delay", 0.5f, "time", 1f, "maxDigs", 3);
		return vehicle;
	}

	static VehicleController FireworksTruck()
	{
		VehicleController vehicle = Car<VehicleController>("FireworksTruck", VehicleController.Type.FireworksTruck, new Vector3(2.3f, 3f, 7f), 10, 200, 20, 80, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60);
		List<GameObject> rockets = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject rocket = Build.Obj("Firework_" + (i + 1), vehicle.gameObject);
			// The rockets alternate sides: i = 0 to 3 give x -0.6, 0.6, -0.6, 0.6 and z -1.5,
			// -0.5, 0.5, 1.5.
			rocket.transform.localPosition = new Vector3(i % 2 == 0 ? -0.6f : 0.6f, 3.2f, -1.5f + i);
			Build.Add<Renderer>(rocket);
			Build.Add<AudioSource>(rocket);
			ParticleSystem trail = Particles(rocket, "Trail", true);
			// The trail plays on awake but with emission switched off, so it shows nothing until
			// emission is enabled.
			trail.enableEmission = false;
			rockets.Add(rocket);
		}
		Build.Add<FireworksTruckController>(vehicle.gameObject,
			"fireworks", rockets,
			"audio_whistles", new AudioClip[] { Build.Clip("Whistle_1"), Build.Clip("Whistle_2") },
			"minExplodeTime", 1f,
			"maxExplodeTime", 2f,
			"force", 3000);
		return vehicle;
	}

	static VehicleController Jetcar()
	{
		// Registered under "JetCar" with a capital C, since the key comes from this name.
		VehicleController vehicle = Car<VehicleController>("JetCar", VehicleController.Type.JetCar, new Vector3(2f, 1.4f, 6f), 6, 220, 22, 90, VehicleController.AccelerationType.Jet, VehicleController.ExplosionType.Large, 50);
		GameObject go = vehicle.gameObject;
		GameObject leftTank = Build.Obj("Tank_Left", go);
		leftTank.transform.localPosition = new Vector3(-1.1f, 0.8f, -1.5f);
		Build.Add<Renderer>(leftTank);
		// Both tanks use the same launch clip name, each on its own AudioSource.
		Build.Add<AudioSource>(leftTank).clip = Build.Clip("JetTankLaunch");
		GameObject rightTank = Build.Obj("Tank_Right", go);
		rightTank.transform.localPosition = new Vector3(1.1f, 0.8f, -1.5f);
		Build.Add<Renderer>(rightTank);
		Build.Add<AudioSource>(rightTank).clip = Build.Clip("JetTankLaunch");
		// Each flame is a child of its tank, 1.5 behind it, so a flame moves with its tank.
		GameObject leftFlame = Build.Obj("Flame_Left", leftTank);
		leftFlame.transform.localPosition = new Vector3(0f, 0f, -1.5f);
		Build.Add<Renderer>(leftFlame);
		GameObject rightFlame = Build.Obj("Flame_Right", rightTank);
		rightFlame.transform.localPosition = new Vector3(0f, 0f, -1.5f);
		Build.Add<Renderer>(rightFlame);
		GameObject loop = Build.Obj("JetLoop", go);
		AudioSource loopSource = Build.Add<AudioSource>(loop);
		loopSource.clip = Build.Clip("JetLoop");
		// The engine sound sits on its own child object and loops. It is handed to the controller
		// as a GameObject, not as the AudioSource.
		loopSource.loop = true;
		Build.Add<JetcarController>(go,
			"trans_leftFlame", leftFlame.transform,
			"trans_rightFlame", rightFlame.transform,
			"go_leftTank", leftTank,
			"go_rightTank", rightTank,
			"GO_AudioSource", loop);
		return vehicle;
	}

	static VehicleController CementMixer()
	{
		VehicleController vehicle = Car<VehicleController>("CementMixer", VehicleController.Type.CementMixer, new Vector3(2.5f, 3.5f, 8f), 18, 200, 20, 80, VehicleController.AccelerationType.Heavy, VehicleController.ExplosionType.Large, 60);
		GameObject drum = Build.Obj("Drum", vehicle.gameObject);
		drum.transform.localPosition = new Vector3(0f, 2.6f, -1f);
		Build.Add<Renderer>(drum);
		Rigidbody drumBody = Build.Add<Rigidbody>(drum, "mass", 6f);
		// Kinematic, so the drum rides with the mixer instead of falling under physics.
		drumBody.isKinematic = true;
		CapsuleCollider drumCollider = Build.Add<CapsuleCollider>(drum);
		drumCollider.radius = 1.2f;
		drumCollider.height = 4.5f;
		// In Unity a capsule direction of 2 means the z axis, so the 4.5-long capsule lies along
		// the truck's length.
		drumCollider.direction = 2;
		Particles(drum, "Cement", true);
		Build.Add<CementMixerController>(vehicle.gameObject, "transMixer", drum.transform);
		return vehicle;
	}

	static VehicleController IceCreamVan()
	{
		VehicleController vehicle = Car<VehicleController>("IceCreamVan", VehicleController.Type.IceCreamVan, new Vector3(2.1f, 2.8f, 5.2f), 6.8f, 160, 16, 70, VehicleController.AccelerationType.General, VehicleController.ExplosionType.Small, 40);
		// Does the same work as Musical, but written out here: the jingle clip and the MusicNotes
		// particles.
		Build.Set(vehicle, "customMusic", Build.Clip("IceCreamJingle"));
		Particles(vehicle.gameObject, "MusicNotes", false);
		GameObject cone = Build.Obj("GiantCone", vehicle.gameObject);
		cone.transform.localPosition = new Vector3(0f, 3.8f, 0.5f);
		Build.Add<Renderer>(cone);
		Rigidbody coneBody = Build.Add<Rigidbody>(cone, "mass", 1f);
		// The cone stays kinematic on the roof, and its rigidbody is passed to IceCreamController
		// as rigidBall.
		coneBody.isKinematic = true;
		SphereCollider coneCollider = Build.Add<SphereCollider>(cone);
		coneCollider.radius = 0.8f;
		Build.Add<IceCreamController>(vehicle.gameObject, "rigidBall", coneBody);
		return vehicle;
	}
}

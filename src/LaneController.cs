using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Encapsulates the behaviour of a lane of traffic moving either left-to-right or right-to-left.
/// This is needed as vehicles need to stop so that cross
/// traffic can proceed, which can't be achieved via collisions without further keeping track of traffic light
/// states.
/// It controls how a self contained lane of traffic behaves - simple vector math
/// calculations determine when vehicles should start or stop. It doesn't address the physical
/// aspects of collisions, in order to maintain framerate performance these are a very limited
/// exercise for Unity physics.
/// </summary>
public class LaneController : MonoBehaviour
{	
	// Constants
	private const float MIN_VEHICLE_GAP				= 6f;	// Gap between vehicles before applying VEHICLE_ACCEL
	private const float VEHICLE_ACCEL				= 500f;	// Acceleration applied when vehicle must come to a stop
	private const float MINIMUM_PARKING_SEPARATION	= 0f;	// Lane is blocked if parking within MINIMUM_PARKING_SEPARATION of its end
	private const float MINIMUM_TRAFFIC_LIGHT_SEPARATION = 7.5f; // Lane is blocked if creating MINIMUM_TRAFFIC_LIGHT_SEPARATION from traffic light
	public const float DEFAULT_STOP_POINT			= 99999f; // Stop point is this far up the lane

	private const float EMERGENCY_STOP_POINT_BUFFER = 10f; // Extra space for ambulance/fire/police to stop.

	// Types of vehicle
	private ArrayList allowedVehicles;
	private ArrayList allowedVehiclesNoEmergency;
	
	/// <summary>
	/// Defines what (by type) should not be awarded to this lane controller
	/// </summary>
	public VehicleController[] excludedVehicles;
	
	/// <summary>
	/// Used to tell this lane controller, that it is one controlled by the player not the level system
	/// </summary>
	public bool playerControlled = false;
	

	/// <summary>
	/// How speedy can the average vehicle in this lane achieve?
	/// </summary>
	public float topSpeed = 30f;
	
	
	/// <summary>
	/// The distance along the lane to stop a vehicle, based on traffic lights or other keep clear requirements
	/// </summary>
	public float laneStopPoint = DEFAULT_STOP_POINT;
	
	// Some management flags
	private bool spawnTrucks		= false;
	private float emergencyStopPoint;
	
	public float nextSpawnTime;	// seconds in scene time, a temporary to determine the next
	
	/// <summary>
	/// The minimum time between new vehicles in this lane
	/// </summary>
	public float minimumSpawnTime	= 2f;
	
	/// <summary>
	/// The maximum time between new vehicles in this lane
	/// </summary>
	public float maximumSpawnTime	= 5f;
	
	/// <summary>
	/// The maximum vehicles this lane will support
	/// </summary>
	public int maxVehicles			= 10;
	
	/// <summary>
	/// The spawn point of this lane as defined by the transform position of the lane in the scene.
	/// </summary>
	public Vector3 spawnPoint;
	
	/// <summary>
	/// The forward direction of travel along this lane
	/// </summary>
	public Vector3 direction;
	
	/// <summary>
	/// The lane's "X" - it is assumed to always be flat and horizontal in its Y world space plane
	/// </summary>
	public float laneLength;
	
	/// <summary>
	/// Time after game over before the lane's traffic starts slowing down
	/// </summary>
	public float brakeReactionTime = 1.5f;
	
	/// <summary>
	/// The vehicles routed through this lane
	/// </summary>
	public ArrayList vehicles;
	
	/// <summary>
	/// Delay before long vehicles may spawn.
	/// </summary>
	public float truckSpawnTime 	= 1f;
	
	/// <summary>
	/// The lane's index
	/// </summary>
	public int laneIndex;

	private float lastEmergencyTime = 0f;
	private float minEmergencyTime = 10f;
	private int activeEmergencyVehicles = 0;
		
	private int longVehicleCount = 0;

	private bool waitForTutorial = false;
	
	// Adding MonoBehaviour Functions
	// Leaving monobehaviour allows us to assign values in the inspector
	void Start()
	{
		// Spawn point sits half a unit behind the lane's local origin and two units below it, so
		// position 0 along the lane starts at the lane's left edge.
		spawnPoint		= this.transform.TransformPoint(new Vector3(-0.5f, -2f, 0f));
		// The lane's X scale is its length in world units, which assumes the lane object has no
		// scaled parent.
		laneLength 		= this.transform.localScale.x;
		direction  		= this.transform.TransformDirection(new Vector3(1f, 0f, 0f));
		// Computed once from laneStopPoint at Start; changing laneStopPoint later leaves this
		// value stale.
		emergencyStopPoint	= laneStopPoint - GameManager.Instance.stoppingDistance - EMERGENCY_STOP_POINT_BUFFER;
		
		// The lane mesh only defines geometry and is hidden at runtime.
		renderer.enabled = false;
		BuildAllowedVehiclesList();
		vehicles	 	= new ArrayList();
		
		// First spawn falls between 0 and half the minimum spawn time, e.g. 0 to 1 second with the
		// default of 2, so lanes do not all spawn together.
		nextSpawnTime = UnityEngine.Random.Range(0f, this.minimumSpawnTime * 0.5f);
		// We need a delay before any trucks are spawned
		StartCoroutine(SpawnTrucks());
	}
	void Update()
	{
		// Freeze everything while popup is active
		if (PopupManager.Instance.CurrentPopup)
		{
			return;
		}

		if (GameManager.Instance.GameOver)
		{
			// After game over the lane waits brakeReactionTime seconds, then sheds 50 units of top
			// speed per second down to zero; at the default of 30 the lane stops about 0.6 seconds
			// after braking begins.
			brakeReactionTime -= Time.deltaTime;
			
			if (brakeReactionTime < 0f)
			{
				topSpeed -= Time.deltaTime * 50f;
				if (topSpeed < 0)
				{
					topSpeed = 0.0f;
				}
			}
			
		}
		
		nextSpawnTime -= Time.deltaTime;
		if (nextSpawnTime < 0)
		{
			SpawnVehicle();
			
			// The value added to both ends of the spawn range; positive slows spawning, negative
			// speeds it up.
			float extra = 0f;
			
			if(!playerControlled)
			{
				// Level-placed lanes spawn up to 0.5 seconds slower at load, easing to zero by 15
				// seconds; e.g. at 6 seconds, extra is (15 - 6) / 15 * 0.5 = 0.3.
				extra = Mathf.Clamp01((15f - Time.timeSinceLevelLoad) / 15f);
				extra *= 0.5f;
				
				if(Time.timeSinceLevelLoad > 60f)
				{
					// From 60 to 120 seconds the interval shrinks by up to 0.5 seconds and stays
					// there; e.g. at 90 seconds t is 0.5 and extra is -0.25.
					float t = 1f - Mathf.Clamp01((60f - (Time.timeSinceLevelLoad - 60f)) / 60f * 1f);
					extra -= (0.5f * t);
				}
				
			}
			else
			{
				// Player-controlled lanes get a smaller easing of at most 0.2 seconds and never
				// speed up over time.
				extra = Mathf.Clamp01((15f - Time.timeSinceLevelLoad) / 15f);
				extra *= 0.2f;
			}
				
				
			
			// With defaults and extra of -0.5 the range is 1.5 to 4.5 seconds; extra is never
			// below -0.5, so the minimum stays positive only while minimumSpawnTime exceeds 0.5.
			nextSpawnTime = UnityEngine.Random.Range(minimumSpawnTime + extra, maximumSpawnTime + extra);
		}
		
		if (vehicles == null || vehicles.Count <= 0)
		{
			return;
		}

		VehicleController nextCar = null;
	
		// Iterate backwards to remove vehicles easier
		for (int i = vehicles.Count - 1;
		     i >= 0;
		     i--)
		{
			VehicleController vehicle = (VehicleController)vehicles[i];
			
			if (i > 0)
			{
				nextCar = (VehicleController)vehicles[i - 1];
			}
			else
			{
				nextCar = null;
			}
			
			// Vehicles taken out of lane control are skipped entirely and are neither moved nor
			// removed here.
			if (vehicle.isUnderLaneControl && !GameManager.Instance.GameOver)
			{
				if (vehicle.position > laneLength && !GameManager.Instance.GameOver)
				{
					vehicles.RemoveAt(i);
				
					UnityEngine.Object.Destroy(vehicle.gameObject);
				}
				else
				{
					// A vehicle counts as through once it passes 1/1.4 of the lane, about 71%; the
					// survived flag keeps the award to a single time.
					if (vehicle.position > laneLength / 1.4f && !vehicle.survived)
					{
						vehicle.survived = true;
						VehicleSurvived(ref vehicle);
					}
					
					bool needsToStop = GameManager.Instance.ShouldStop(this);
				
					if (vehicle.isStopping && GameManager.Instance.GameOver)
					{
						needsToStop = true;
					}
				
					// isStopping is cleared every frame unless the vehicle is held for a light, so
					// spacing checks below must set it again each frame.
					if (!vehicle.stoppedForLight)
					{
						vehicle.isStopping = false;
					}
				
					if (needsToStop)
					{
						// The vehicle stops with its front half-length short of the stop point,
						// less the shared stopping distance.
						float stopPoint = laneStopPoint - GameManager.Instance.stoppingDistance - vehicle.GetHalfLength(true);
					
						// Only a vehicle that would cross the stop point during this frame is
						// caught; one already past it keeps going through the junction.
						if (vehicle.position < stopPoint && (vehicle.position + (vehicle.currentSpeed * Time.deltaTime)) >= stopPoint)
						{
							vehicle.isStopping = true;
						
							if (!vehicle.stoppedForLight)
							{
								vehicle.stoppedForLight = true;
							
								GameManager.Instance.PlaySkid();
							}
						}
					}
					else if (vehicle.stoppedForLight)
					{
						vehicle.isStopping = false;
						vehicle.stoppedForLight = false;
					
						if (vehicle.currentSpeed == 0f)
						{
							GameManager.Instance.PlayAccelerate(vehicle.accelerationType);
						}
					}
				
					if (nextCar != null)
					{
						// Spacing is only enforced when the vehicle ahead is travelling at half
						// this vehicle's speed or less.
						if (nextCar.currentSpeed <= vehicle.currentSpeed * 0.5f)
						{
							float distBetweenVehicles = Mathf.Abs(vehicle.position - nextCar.position);
	
							// Required gap is MIN_VEHICLE_GAP plus both half-lengths; e.g.
							// half-lengths of 2 and 3 need 11 units before braking.
							float clearGap = MIN_VEHICLE_GAP + (nextCar.GetHalfLength(false) + vehicle.GetHalfLength(true));
						
							if (vehicle.type == VehicleController.Type.Digger)
							{
								// The Digger keeps 20% more room, so 11 becomes 13.2.
								clearGap *= 1.2f;
							}
							
							// Slow it down
							if (distBetweenVehicles < clearGap)
							{
								vehicle.isStopping = true;
							}
						
							// If we're close to a stop apply some acceleration here
							if (distBetweenVehicles < (clearGap - 3f))
							{
								vehicle.currentSpeed -= VEHICLE_ACCEL * Time.deltaTime;
						
								if (vehicle.currentSpeed < 0)
								{
									vehicle.currentSpeed = 0f;
								}
							}
						}
					}
				
					// Still accelerating to top speed?
					if (!vehicle.isStopping)
					{
						if (vehicle.currentSpeed != topSpeed)
						{
							vehicle.currentSpeed += VEHICLE_ACCEL * Time.deltaTime;
	
							if (vehicle.currentSpeed > topSpeed)
							{
								vehicle.currentSpeed = topSpeed;
							}
						}
					}
					
					if (vehicle.isStopping)
					{
						// Still decelerating to stop?
						if (vehicle.currentSpeed != 0f)
						{
								vehicle.currentSpeed -= VEHICLE_ACCEL * Time.deltaTime;
	
							if (vehicle.currentSpeed < 0f)
							{
								vehicle.currentSpeed = 0f;
							}
						}
					}
				
					// Any frame below top speed counts as waiting, including the initial
					// acceleration, which lowers the score on pass.
					if (vehicle.currentSpeed < topSpeed)
					{
						vehicle.waited += Time.deltaTime;
					}
				
					vehicle.UpdatePosition();
					// Position is a scalar distance along the lane, mapped onto the lane's
					// direction from the spawn point.
					vehicle.transform.position	= spawnPoint + (direction * vehicle.position);
					vehicle.transform.forward	= direction;
				
					// Velocity is set so that physics collisions see the vehicle's motion even
					// though the transform is placed directly.
					vehicle.rigidbody.velocity = direction * vehicle.currentSpeed;
				
				
				}
			}
			
		}
	}
	
	/// <summary>
	/// Runs once per vehicle when it passes the survival mark; every effect here applies only to
	/// player-controlled lanes.
	/// </summary>
	private void VehicleSurvived(ref VehicleController vehicle)
	{
		if(playerControlled)
		{
			MissionController.Instance.CarPass(vehicle.type);
			
			if(vehicle.type == VehicleController.Type.Emergency)
			{
				MissionSystem.IncrementProgression("PASS_CARS", 1f);
				
				EmergencyVehicleController.EMERGENCY_SERVICE service = vehicle.GetComponent<EmergencyVehicleController>().service;
				
				if(service == EmergencyVehicleController.EMERGENCY_SERVICE.AMBULANCE)
				{
					MissionSystem.IncrementProgression("PASS_AMBO", 1f);
				}
				else if(service == EmergencyVehicleController.EMERGENCY_SERVICE.FIRE)
				{
					MissionSystem.IncrementProgression("PASS_FIRE", 1f);
				}
				else if(service == EmergencyVehicleController.EMERGENCY_SERVICE.POLICE)	
				{
					MissionSystem.IncrementProgression("PASS_POLICE", 1f);
				}
			}
			else if(vehicle.type == VehicleController.Type.Truck || 
				vehicle.type == VehicleController.Type.Coach  ||
				vehicle.type == VehicleController.Type.Bus    ||
				vehicle.type == VehicleController.Type.Transporter ||
				vehicle.type == VehicleController.Type.Tanker)
			{
				// Matches the increment in GetVehicle; in lanes that are not player-controlled
				// this count is never decremented.
				this.longVehicleCount--;
			}
			
			if(vehicle.customAudioPlaying)
			{
				StartCoroutine(WaitToAllowCustomMusic(2f));
			}
			
			if(vehicle.type == VehicleController.Type.JetCar)
			{
				JetcarController jc = vehicle.GetComponent<JetcarController>();
				
				if(jc.playingLoop)
				{
					StartCoroutine(WaitToAllowCustomMusic(2f));
				}
			}
			
			// Fraction of the wait allowance left, clamped to 0..1; e.g. maxWaitTime 10 and waited
			// 4 gives 0.6 of maxPoints.
			float waitAllowanceLeft = 1f - (Mathf.Min(GameManager.Instance.maxWaitTime, vehicle.waited) / GameManager.Instance.maxWaitTime);
			float awarded = waitAllowanceLeft * vehicle.maxPoints;
			
			if(awarded < vehicle.minPoints)
			{
				awarded = vehicle.minPoints;
			}
			bool skipped = false;
			// A vehicle that never waited at all scores double and is flagged as skipped.
			if(waitAllowanceLeft == 1f)
			{
				awarded *= 2f;
				skipped = true;
			}
			
			GameManager.Instance.AwardPoints((int)awarded, laneIndex, skipped);
			
			GameManager.Instance.iCashEarned += vehicle.PlayValue;
			
			if(vehicle.type == VehicleController.Type.Truck)
			{
				GameManager.Instance.playerTruck = false;
			}
			
			if(vehicle.type == VehicleController.Type.Bus)
			{
				GameManager.Instance.playerBus = false;
			}
		}
	}
	/// <summary>
	/// A coroutine WaitToFinishJam.
	/// </summary>
	private IEnumerator WaitToFinishJam()
	{
		yield return new WaitForSeconds(1f);
		
		GameManager.Instance.JamFinished = true;
	}
	
	private IEnumerator WaitToAllowCustomMusic(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		GameManager.Instance.customTune = false;
	}
	
	/// <summary>
	/// Spawns a vehicle.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance spawn vehicle; otherwise, <c>false</c>.
	/// </returns>
	private bool SpawnVehicle()
	{
		// Spawning stops at game over, before Start has built the list, or at maxVehicles.
		if (GameManager.Instance.GameOver ||
			vehicles == null ||
		    vehicles.Count >= maxVehicles)
		{
			return false;
		}

		VehicleController vehicle	= GetVehicle();		
		
		if (vehicle == null)
		{
			return false;
		}
		
		// A blocked spawn in a player-controlled lane ends the game as a traffic jam; other lanes
		// just skip this spawn.
		if (!CanSpawn(ref vehicle))
		{
			// Special case
			if(playerControlled)
			{
				StartCoroutine(WaitToFinishJam());
				GameNav.Instance.DismissTip();
				GameManager.Instance.TrafficJam = true;
				GameManager.Instance.GameOver = true;
				GameManager.Instance.PlaySound(SOUND.TRAFFIC_JAM);
				
				NPFlurryController.ReportPieChartEvent("Gameplay Gameover", "Jammed", "Amount");
			}
			
			return false;
		}
		VehicleController newVehicle = (VehicleController)UnityEngine.Object.Instantiate(vehicle, spawnPoint, Quaternion.LookRotation(direction));

		newVehicle.laneIndex				= laneIndex;
		// New vehicles enter already at the lane's top speed.
		newVehicle.currentSpeed				= topSpeed;
		newVehicle.isStopping				= false;
		newVehicle.stoppedForLight			= false;
		newVehicle.AlarmOn 					= false;
		
		vehicles.Add(newVehicle);
		
		if(newVehicle.type == VehicleController.Type.Emergency)
		{
			// Starts the cooldown during which GetVehicle draws from the list without emergency
			// vehicles.
			lastEmergencyTime = Time.timeSinceLevelLoad;
		}
			
		return true;
	}

	/// <summary>
	/// A coroutine SpawnTrucks.
	/// </summary>
	private IEnumerator SpawnTrucks()
	{
		yield return new WaitForSeconds(truckSpawnTime);
			
		spawnTrucks = true;
	}
	
	private bool IsPoliceCar(ref VehicleController vehicle)
	{
		return vehicle.Equals(GameManager.Instance.policeCar);
	}
	
	/// <summary>
	/// Gets a vehicle. This is set up so that certain abilities (powerups,
	/// purchases etc) can weight the chances of a vehicle, this is just the spawn
	/// rate.
	/// 
	/// Vehicles are initially pre-computed in BuildAllowedVehiclesList()
	/// 
	/// </summary>
	/// <returns>
	/// The vehicle.
	/// </returns>
	private VehicleController GetVehicle()
	{
		ArrayList vehiclesToUse = allowedVehiclesNoEmergency;
				
		// Emergency vehicles can be drawn only once minEmergencyTime has passed since the last one
		// spawned here.
		if (Time.timeSinceLevelLoad - lastEmergencyTime > minEmergencyTime)
		{
			vehiclesToUse = allowedVehicles;
		}
		
		if (vehiclesToUse == null ||
			vehiclesToUse.Count == 0)
		{
			return null;
		}	
		
		VehicleController vehicle;
		int index = UnityEngine.Random.Range(0, vehiclesToUse.Count);
		vehicle = (VehicleController)vehiclesToUse[index];
		
		// Handle truck spawns differently to give a lane some breathing
		// space at the start of the round
		if(vehicle.type == VehicleController.Type.Truck || 
			vehicle.type == VehicleController.Type.Coach  ||
			vehicle.type == VehicleController.Type.Bus    ||
			vehicle.type == VehicleController.Type.Transporter ||
			vehicle.type == VehicleController.Type.Tanker)
		{
			// A long vehicle drawn too early, or when two are already in the lane, is swapped for
			// the first entry of the list, which comes from GameManager's allowed list.
			if (!spawnTrucks)
			{
				vehicle = (VehicleController)vehiclesToUse[0];
			}
			// Only allow 2 long vehicles in the lane at a time
			else if(longVehicleCount >= 2)
			{
				vehicle = (VehicleController)vehiclesToUse[0];
			}
			// Othewise...thats ok!
			else
			{
				// The count grows when the vehicle is chosen, before CanSpawn, so a rejected spawn
				// still counts toward the limit.
				longVehicleCount++;
			}
		}
		
		return vehicle;
	}
	
	/// <summary>
	/// Builds the allowed vehicles list.
	/// </summary>
	private void BuildAllowedVehiclesList()
	{
		allowedVehicles = new ArrayList();
		
		for(int i = 0; i < GameManager.Instance.allowedVehicles.Length; i++)
		{
			if(!IsVehicleExcluded(ref GameManager.Instance.allowedVehicles[i]))
			{
				allowedVehicles.Add(GameManager.Instance.allowedVehicles[i]);
			}
		}
		
		// Copied before paid-for vehicles are added, so both lists share the base entries.
		allowedVehiclesNoEmergency = new ArrayList(allowedVehicles);
		
		AddPaidForVehicles();
	}
	
	/// <summary>
	/// Adds the paid for vehicles.
	/// </summary>
	private void AddPaidForVehicles()
	{
		activeEmergencyVehicles = 0;
		
		AddVehicle(GameManager.Instance.bike,		ShopItemHandler.Vehicles.Bike,			5);
		AddVehicle(GameManager.Instance.reliantRobin,ShopItemHandler.Vehicles.ThreeWheeler,	4);
		AddVehicle(GameManager.Instance.mini,		ShopItemHandler.Vehicles.Micro,			5);
		AddVehicle(GameManager.Instance.taxi,		ShopItemHandler.Vehicles.Taxi,			5);
		
		AddVehicle(GameManager.Instance.hippieVan,	ShopItemHandler.Vehicles.HippieVan,		3);
		AddVehicle(GameManager.Instance.whiteVan,	ShopItemHandler.Vehicles.WhiteVan,		3);
		AddVehicle(GameManager.Instance.luxury,		ShopItemHandler.Vehicles.Luxury,		3);
		AddVehicle(GameManager.Instance.sports,		ShopItemHandler.Vehicles.Sports,		3);
		AddVehicle(GameManager.Instance.bentley,	ShopItemHandler.Vehicles.SuperLuxury,	3);
		AddVehicle(GameManager.Instance.limo,		ShopItemHandler.Vehicles.Limo,			3);
		
		AddVehicle(GameManager.Instance.tractor,	ShopItemHandler.Vehicles.Tractor,		2);
		AddVehicle(GameManager.Instance.londonBus,	ShopItemHandler.Vehicles.Bus,			4);
		AddVehicle(GameManager.Instance.carTransporter,ShopItemHandler.Vehicles.Transporter,2);
		AddVehicle(GameManager.Instance.tank,		ShopItemHandler.Vehicles.Tank,			2);

		AddVehicle(GameManager.Instance.ambulance,		ShopItemHandler.Vehicles.Ambulance,		1, true);
		AddVehicle(GameManager.Instance.fireTruck,		ShopItemHandler.Vehicles.FireEngine,	1, true);
		AddVehicle(GameManager.Instance.policeCar,		ShopItemHandler.Vehicles.Police,		1, true);	
		
		AddVehicle(GameManager.Instance.fuelTanker,		ShopItemHandler.Vehicles.FuelTanker,	3);
		
		AddVehicle(GameManager.Instance.digger,			ShopItemHandler.Vehicles.Digger,		2);
		AddVehicle(GameManager.Instance.fireworksTruck,	ShopItemHandler.Vehicles.FireworksTruck,1);
		
		AddVehicle(GameManager.Instance.jetcar,			ShopItemHandler.Vehicles.JetCar,		1);
		
		AddVehicle(GameManager.Instance.cementMixer,	ShopItemHandler.Vehicles.CementMixer,	1);
		AddVehicle(GameManager.Instance.icecreamVan,	ShopItemHandler.Vehicles.IceCreamVan,	1);
		
		// Each selected emergency vehicle shortens the cooldown by one second; e.g. all three give
		// 3 seconds.
		minEmergencyTime = 6f - activeEmergencyVehicles;
	}
	
	/// <summary>
	/// Adds the vehicle.
	/// </summary>
	/// <param name='vehicle'>
	/// Vehicle prefab.
	/// </param>
	/// <param name='itemType'>
	/// Item type.
	/// </param>
	/// <param name='count'>
	/// Count.
	/// </param>
	/// <param name='emergency'>
	/// Emergency.
	/// </param>
	private void AddVehicle(VehicleController vehicle, ShopItemHandler.Vehicles itemType, int count, bool emergency = false)
	{
		if (vehicle != null && !IsVehicleExcluded(ref vehicle) && ShopItemHandler.Instance.IsVehicleSelected(itemType))
		{
			// The rate at which they spawn is set by the counts each have in
			// their array; more instances makes it more likely to be spawned.
			for(int i = 0; i < count; i++)
			{
				allowedVehicles.Add(vehicle);
			}
			
			if(emergency)
			{
				activeEmergencyVehicles++;
			}
			else
			{
				for(int i = 0; i < count; i++)
				{
					allowedVehiclesNoEmergency.Add(vehicle);
				}
			}
		}
	}
	
	private bool IsVehicleExcluded(ref VehicleController vehicle)
	{
		// Compares by Equals against prefab references; excludedVehicles must be assigned, even if
		// empty.
		foreach (VehicleController excludeVehicle in excludedVehicles)
		{
			if (excludeVehicle.Equals(vehicle))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool CanSpawn(ref VehicleController proposedVehicle)
	{
		if (vehicles.Count == 0)
		{
			return true;
		}
		
		// The new vehicle needs its own rear half-length plus stopping distance clear at the lane
		// start.
		float requiredClearance = proposedVehicle.GetHalfLength(true) + GameManager.Instance.stoppingDistance;

		// The last entry is the most recently spawned vehicle, the one nearest the spawn point.
		VehicleController existingVehicle = (VehicleController)vehicles[vehicles.Count - 1];
		float distToExistingVehicle = existingVehicle.position - existingVehicle.GetHalfLength(false);
		
		if (requiredClearance < distToExistingVehicle)
		{
			return true;
		}
		
		return false;
	}
}

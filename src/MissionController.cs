/*
 * Feeds game events into MissionSystem progress keys and pays out completed missions. Other code
 * reaches it through Instance, which builds a GameObject carrying the component if none is
 * registered, while Awake keeps the first instance and destroys later duplicates. Each frame
 * Update advances active missions by the frame time and checks the building-hit counter that
 * callers set through BuildingsHit. CarPass and CarCrash each credit a general key and then a
 * per-type key, and AdvanceCompletedMissions turns finished missions in three slots into currency.
 */
using System;
using UnityEngine;
using DallaVo;

/// <summary>
/// Mission controller.
/// </summary>
public class MissionController : MonoBehaviour 
{
	/*
	 * Singleton vars
	 */
	private static volatile MissionController _instance;
	/// <summary>
	/// Shared lock taken by the Instance getter around creation of the singleton object.
	/// </summary>
	private static object _lock = new object();
	
	/// <summary>
	/// Number of buildings hit.
	/// </summary>
	int buildingsHit = 0;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MissionController"/> class.
	/// </summary>
	private MissionController()
	{
	}

	/// <summary>
	/// Gets or sets the buildings hit.
	/// </summary>
	/// <value>
	/// The buildings hit.
	/// </value>
	public int BuildingsHit
	{
		get
		{
			return buildingsHit;	
		}
		set
		{
			buildingsHit = value;	
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Runs every frame before the building check, passing the elapsed seconds so timed
		// missions advance with frame time.
		MissionSystem.UpdateActiveMissions(Time.deltaTime);
		
		// Only an exact count of four triggers the scene bonus; on Game_Classic, for example, it
		// credits MULTI_CLASSIC once, and any other scene name earns nothing, but the counter
		// still resets to zero so the next four hits are counted afresh.
		if(buildingsHit == 4)
		{
			string scene = Application.loadedLevelName;
			
			switch(scene)
			{
				case "Game_Classic":
					MissionSystem.IncrementProgression("MULTI_CLASSIC", 1f);
					break;
				case "Game_Historic":
					MissionSystem.IncrementProgression("MULTI_HISTORIC", 1f);
					break;
				case "Game_Tourist":
					MissionSystem.IncrementProgression("MULTI_TOURIST", 1f);
					break;
				default:
					break;
			}
			
			buildingsHit = 0;
		}
	}
	
	/// <summary>
	/// Reports an exploded fuel tanker.
	/// </summary>
	public void Exploded_FuelTanker()
	{
		// A tanker explosion credits the cumulative key by one and also reports a timed occurrence
		// under a separate key.
		MissionSystem.IncrementProgression("BLOW_PTANKER", 1f);
		MissionSystem.ReportTimedOccurance("BLOW_S_PTANKER");
	}

	/// <summary>
	/// Reports a vehicle that passed.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void CarPass(VehicleController.Type type)
	{
		// Every pass credits PASS_CARS first, then at most one per-type key; types without a case
		// below get only the general credit.
		MissionSystem.IncrementProgression("PASS_CARS", 1f);
		
		switch(type)
		{
			case VehicleController.Type.Bentley:
				MissionSystem.IncrementProgression("PASS_SUPERLUX", 1f);
				break;
			case VehicleController.Type.Bike:
				MissionSystem.IncrementProgression("PASS_COURIER", 1f);
				break;
			case VehicleController.Type.Bus:
				MissionSystem.IncrementProgression("PASS_LONBUS", 1f);
				break;
			case VehicleController.Type.Coach:
				MissionSystem.IncrementProgression("PASS_COACH", 1f);
				break;
			case VehicleController.Type.HippieVan:
				MissionSystem.IncrementProgression("PASS_HVAN", 1f);
				break;
			case VehicleController.Type.Limo:
				MissionSystem.IncrementProgression("PASS_LIMOUSINE", 1f);
				break;
			case VehicleController.Type.LuxuryCar:
				MissionSystem.IncrementProgression("PASS_LUXURY", 1f);
				break;
			case VehicleController.Type.Mini:
				MissionSystem.IncrementProgression("PASS_MICRO", 1f);
				break;
			case VehicleController.Type.ReliantRobin:
				MissionSystem.IncrementProgression("PASS_3WHEELER", 1f);
				break;
			case VehicleController.Type.SportsCar:
				MissionSystem.IncrementProgression("PASS_SPORTS", 1f);
				break;
			case VehicleController.Type.Tank:
				MissionSystem.IncrementProgression("PASS_TANK", 1f);
				break;
			case VehicleController.Type.Tanker:
				MissionSystem.IncrementProgression("PASS_PTANKER", 1f);
				break;
			case VehicleController.Type.Taxi:
				MissionSystem.IncrementProgression("PASS_TAXI", 1f);
				break;
			case VehicleController.Type.Tractor:
				MissionSystem.IncrementProgression("PASS_TRACTOR", 1f);
				break;
			case VehicleController.Type.Transporter:
				MissionSystem.IncrementProgression("PASS_CARTRAN", 1f);
				break;
			case VehicleController.Type.Truck:
				MissionSystem.IncrementProgression("PASS_TRUCK", 1f);
				break;
			case VehicleController.Type.WhiteVan:
				MissionSystem.IncrementProgression("PASS_WVAN", 1f);
				break;
		}
	}

	/// <summary>
	/// Reports a vehicle that crashed.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void CarCrash(VehicleController.Type type)
	{
		// Mirrors CarPass with CRASH_ keys: CRASH_CARS for every crash, then one per-type key
		// where a case exists.
		MissionSystem.IncrementProgression("CRASH_CARS", 1f);
	
		switch(type)
		{
			case VehicleController.Type.Bentley:
				MissionSystem.IncrementProgression("CRASH_SUPERLUX", 1f);
				break;
			case VehicleController.Type.Bike:
				MissionSystem.IncrementProgression("CRASH_COURIER", 1f);
				break;
			case VehicleController.Type.Bus:
				MissionSystem.IncrementProgression("CRASH_LONBUS", 1f);
			
				// These four checks are independent, so a level name containing more than one of
				// the words credits each matching key; a name containing Classic, for example,
				// adds CRASH_LONBUS_L2 on top of CRASH_LONBUS.
				if(Application.loadedLevelName.Contains("Traditional"))
				{
					MissionSystem.IncrementProgression("CRASH_LONBUS_L1", 1f);
				}
				if(Application.loadedLevelName.Contains("Classic"))
				{
					MissionSystem.IncrementProgression("CRASH_LONBUS_L2", 1f);
				}
				if(Application.loadedLevelName.Contains("Historic"))
				{
					MissionSystem.IncrementProgression("CRASH_LONBUS_L3", 1f);
				}
				if(Application.loadedLevelName.Contains("Tourist"))
				{
					MissionSystem.IncrementProgression("CRASH_LONBUS_L4", 1f);
				}
				break;
			case VehicleController.Type.Coach:
				MissionSystem.IncrementProgression("CRASH_COACH", 1f);
				break;
			case VehicleController.Type.HippieVan:
				MissionSystem.IncrementProgression("CRASH_HVAN", 1f);
				break;
			case VehicleController.Type.Limo:
				MissionSystem.IncrementProgression("CRASH_LIMO", 1f);
				break;
			case VehicleController.Type.LuxuryCar:
				MissionSystem.IncrementProgression("CRASH_LUXURY", 1f);
				break;
			case VehicleController.Type.Mini:
				MissionSystem.IncrementProgression("CRASH_MICRO", 1f);
				break;
			case VehicleController.Type.ReliantRobin:
				MissionSystem.IncrementProgression("CRASH_3WHEELER", 1f);
				break;
			case VehicleController.Type.SportsCar:
				MissionSystem.IncrementProgression("CRASH_SPORTS", 1f);
				break;
			case VehicleController.Type.Tank:
				MissionSystem.IncrementProgression("CRASH_TANK", 1f);
				break;
			case VehicleController.Type.Taxi:
				MissionSystem.IncrementProgression("CRASH_TAXI", 1f);
				break;
			case VehicleController.Type.Tractor:
				MissionSystem.IncrementProgression("CRASH_TRACTOR", 1f);
				break;
			case VehicleController.Type.Transporter:
				MissionSystem.IncrementProgression("CRASH_CARTRAN", 1f);
				break;
			case VehicleController.Type.Truck:
				MissionSystem.IncrementProgression("CRASH_TRUCK", 1f);
				break;
			case VehicleController.Type.WhiteVan:
				MissionSystem.IncrementProgression("CRASH_WVAN", 1f);
				break;
		}
	}
	
	public void AdvanceCompletedMissions()
	{
		// Checks slots 0, 1 and 2 in order; each completed slot pays its coins and is advanced,
		// and incomplete slots are left untouched.
		for(int i = 0; i < 3; i++)	
		{
			if(MissionSystem.GetMissionComplete(i))
			{
				// Coins are read and added before the slot is advanced, so the payout is taken
				// from the mission that was just completed.
				CurrencyManager.AddCurrency(MissionSystem.GetMissionCoins(i));	
				MissionSystem.AdvanceMission(i);
			}
		}
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static MissionController Instance
	{
		get
		{
			// Only when no instance is registered does the getter build a new GameObject, add the
			// component by its type name, fetch it back and name the object after the type.
			if (_instance == null)
			{
				lock (_lock)
				{
					GameObject singletonObject = new GameObject();
					singletonObject.AddComponent("MissionController");
						
					_instance = singletonObject.GetComponent<MissionController>();
					singletonObject.name = _instance.GetType().ToString();
				}
			}

			return _instance;
		}
	}
	
	// Monobehaviour overrides
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// A second MissionController destroys its own GameObject and returns, leaving the
		// registered instance in place.
		if(_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
	    // The first component to wake registers itself, which is how a scene-placed controller
	    // becomes Instance without the getter creating another.
	    if (_instance == null)
		{
			_instance = GetComponent<MissionController>();
		}
	}
}

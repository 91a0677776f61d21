/*
 * Tracks progress for several kinds of mission and keeps three active mission slots, each pointing
 * at a row of MissionData.Data. Gameplay code reports events by GID through MissionSystem's static
 * methods. Each active slot whose mission has that GID passes the event on to its Mission.
 * CheckMissionComplete then raises didCompleteMission with the slot number whenever that mission's
 * Complete holds. Slot indices and global progression are kept in PlayerPrefs, and Initialize must
 * run before the slots are used. AdvanceMission refills a slot with the next row in order, working
 * out which row that is from CompletedCount.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One mission row plus its runtime counters; the Type string decides which counter Complete reads
/// and which reporting methods have any effect.
/// </summary>
public class Mission
{
  public string Name;
  public string Desc;
  public string GID;
  public string Type;
  /// <summary>
  /// Target that Complete compares against for every Type; for TIMED the live count must be
  /// strictly greater than it.
  /// </summary>
  public float Param1;
  /// <summary>
  /// For CONSECUTIVE it is the number of recent shots in the window, truncated to int; for TIMED it
  /// is the age limit, in the same units as the deltaTime given to UpdateTimer.
  /// </summary>
  public float Param2;
  public int Credits;
  public int IID;

  /// <summary>
  /// Receives increments only for GLOBAL missions; MissionSystem saves and restores it, and Reset
  /// leaves it alone, so it builds up across runs.
  /// </summary>
  float globalProgression;
  
  /// <summary>
  /// Counter for every non-GLOBAL type; SINGLE and INVALID are the types whose Complete reads it.
  /// </summary>
  float singleProgression;
  /// <summary>
  /// Last value passed to SetVal; SETVAL compares it to Param1.
  /// </summary>
  float setval;
  /// <summary>
  /// Kill counts from the most recent shots, oldest first; the constructor allocates it only for
  /// CONSECUTIVE, while Reset allocates it for every type.
  /// </summary>
  int[] consecutiveKills;
  /// <summary>
  /// One age per reported occurrence; UpdateTimer ages the entries and removes the stale ones.
  /// </summary>
  List<float> timedAges = new List<float>();
  /// <summary>
  /// Set by Invalidate; makes an INVALID mission incomplete until Reset.
  /// </summary>
  bool invalidated;

	public Mission(string Name, string Desc, string GID, string Type, float Param1, float Param2, int Credits, int IID)
	{
		this.Name			= Name;
		this.Desc			= Desc;
		this.GID			= GID;
		this.Type			= Type;
		this.Param1			= Param1;
		this.Param2			= Param2;
		this.Credits		= Credits;
		this.IID			= IID;		

    // The window length comes from Param2 truncated to int, so 3.0 gives three slots, all starting
    // at zero.
    if(Type == "CONSECUTIVE")
      consecutiveKills = new int[(int)Param2];
  }
  
  public float GenericProgress 
  {
    get 
    {      
      // Only SINGLE and GLOBAL expose a counter here; every other type reports 0, so
      // GetMissionProgress shows 0 for them.
      if(Type == "SINGLE")
        return singleProgression;
      else if(Type == "GLOBAL")
        return globalProgression;
      else 
        return 0;
    }
  }
  
  public float GlobalProgression 
  {
    get { return globalProgression; }
  }
  
  public void SetGlobalProgression(float progression)
  {
    // Overwrites rather than adds; used when restoring the saved value from PlayerPrefs.
    globalProgression = progression;
  }
  
  public void Reset() 
  {
    // Clears the per-run state for a new attempt; globalProgression is not touched.
    singleProgression = 0;
    setval = 0;
    consecutiveKills = new int[(int)Param2];
    invalidated = false;
  }

  public void Invalidate() 
  {
    // A mission that is already complete keeps its flag clear, so invalidating it later cannot
    // undo the completion.
    if(Complete == false)
      invalidated = true;
  }
  
  public void IncrementProgression(float amount)
  {
    // GLOBAL goes to the persisted counter; every other type, INVALID included, goes to
    // singleProgression.
    if(Type == "GLOBAL")
      globalProgression += amount;
    else
      singleProgression += amount;      
  }

  public void ReportConsecutive(int killsFromShot)
  {
    // Once complete, the window is frozen, so Complete stays true for the rest of the run.
    if(Complete == true) return;
    
    // The earlier shots move one place down and the oldest drops out, so the array holds the last
    // Param2 shots. Complete sums the whole array against Param1.
    for(int i=0; i<consecutiveKills.Length - 1; i++)
      consecutiveKills[i] = consecutiveKills[i + 1];
    // Example with Param2 = 3: the window [1,0,2] becomes [0,2,4] after a shot with 4 kills, and
    // the sum is 6.
    consecutiveKills[consecutiveKills.Length - 1] = killsFromShot;
  }

  public void ReportTimedOccurance()
  {
    // Stops recording once complete, so the live count can no longer change through this method.
    if(Complete == true) return;
    
    // A new occurrence starts at age 0; Complete counts how many entries are still in the list.
    timedAges.Add(0);
  }
  
  public void SetVal(int val)
  {
    // Stored as a float; Complete needs it to equal Param1 exactly.
    setval = val;
  }
  
  public void UpdateTimer(float deltaTime)
  {
    // Once complete, ages stop moving, so the occurrences that reached the goal are never expired.
    if(Complete == true) 
      return;

    for(int i=0; i<timedAges.Count; i++)
    {
      // An entry is removed on the first pass after its age goes past Param2; it is not aged on
      // that pass.
      if(timedAges[i] > Param2) 
      {
        timedAges.RemoveAt(i);
        // RemoveAt shifts the later entries down, so stepping back makes sure the entry now at i
        // is checked. Example with Param2 = 5: the ages [5.5, 2] become [2 + deltaTime].
        i--;
      }
      else
        timedAges[i] += deltaTime;
    }
  }
  
  public bool Complete
  {
    get 
    {
      // Each Type has its own rule below; any Type not listed falls through to false.
      if(Type == "GLOBAL")
      {
        if(globalProgression >= Param1)
          return true;
        else 
          return false;
      }
        
      if(Type == "SINGLE")
      {
        if(singleProgression >= Param1)
          return true;
        else 
          return false;
      }
      
      if(Type == "TIMED")
      {
        // Strictly greater, so Param1 = 2 needs three occurrences within the age limit. This is
        // why the description shows Param1 + 1 for TIMED.
        if(timedAges.Count > Param1)
          return true;
        else 
          return false;
      }     
      
      if(Type == "INVALID")
      {
        // Progress counts only while the mission has not been invalidated since the last Reset.
        if((invalidated == false) && singleProgression >= Param1)
          return true;
        else 
          return false;
      }      
      
      if(Type == "CONSECUTIVE")
      {
        // Adds up the whole window, so kills spread over the last Param2 shots count together.
        int totalKills = 0;
        for(int i=0; i<consecutiveKills.Length; i++)
          totalKills += consecutiveKills[i];
          
        if(totalKills >= Param1)
          return true;
        else 
          return false;
      }
      
      if(Type == "SETVAL")
      {        
        // Exact float equality; a value above the target does not complete the mission.
        if(setval == Param1)
          return true;
        else 
          return false;
      }
      
      return false;
    }
  }
};

/// <summary>
/// Static manager for the three active slots; every public method takes a slot number from 0 to 2
/// or a GID.
/// </summary>
public static class MissionSystem 
{
  /// <summary>
  /// Slot number 1 to 3 is appended, as in "ActiveMissionIndex1".
  /// </summary>
  const string MISSION_PREFIX   = "ActiveMissionIndex";
  const string MISSION_PROGRESS = "ActiveMissionProgress"; // FLOAT
  /// <summary>
  /// PlayerPrefs.GetInt returns 0 for a key that is missing, so a fresh install reads as not
  /// started.
  /// </summary>
  const string MISSION_STARTED  = "MissionsStartedBool"; // ZERO BY DEFAULT

  /// <summary>
  /// Guards Initialize so that loading happens only once.
  /// </summary>
  static bool initialized = false;
	
	/// <summary>
	/// A value of -1 marks an empty slot; any other value is an index into MissionData.Data.
	/// </summary>
	static int activeMissionIndex1 = -1;
  static int activeMissionIndex2 = -1;
	static int activeMissionIndex3 = -1;
  
  
  /// <summary>
  /// Returns the shared Mission object stored in MissionData.Data, so counter changes stay on that
  /// array entry.
  /// </summary>
  static Mission ActiveMission1 
  {
    get 
    {
      if(activeMissionIndex1 >= 0)
        return MissionData.Data[activeMissionIndex1];
      else
        return null;
    }
  }
  
  static Mission ActiveMission2
  {
    get 
    {
      if(activeMissionIndex2 >= 0)
        return MissionData.Data[activeMissionIndex2];
      else
        return null;
    }
  }
  
  static Mission ActiveMission3
  {
    get 
    {
      if(activeMissionIndex3 >= 0)
        return MissionData.Data[activeMissionIndex3];
      else
        return null;
    }
  }
	
	// GIDS
  public const string GID_BLOW_PARKED           = "BLOW_PARKED";
  public const string GID_BLOW_PTANKER          = "BLOW_PTANKER";
  public const string GID_BLOW_S_PTANKER        = "BLOW_S_PTANKER";
  public const string GID_CRASH_3WHEELER        = "CRASH_3WHEELER";
  public const string GID_CRASH_CARS            = "CRASH_CARS";
  public const string GID_CRASH_TRANSPORTER     = "CRASH_CARTRAN";
  public const string GID_CRASH_COACH           = "CRASH_COACH";
  public const string GID_CRASH_COURIER         = "CRASH_COURIER";
  public const string GID_CRASH_HIPPIE          = "CRASH_HVAN";
  public const string GID_CRASH_LIMO            = "CRASH_LIMO";
  public const string GID_CRASH_LONBUS          = "CRASH_LONBUS";
  public const string GID_CRASH_LONBUS_TRADITIONAL= "CRASH_LONBUS_L1";
  public const string GID_CRASH_LONBUS_CLASSIC  = "CRASH_LONBUS_L2";
  public const string GID_CRASH_LONBUS_HISTORIC = "CRASH_LONBUS_L3";
  public const string GID_CRASH_LONBUS_TOURIST  = "CRASH_LONBUS_L4";
  public const string GID_CRASH_LUXURY          = "CRASH_LUXURY";
  public const string GID_CRASH_MICRO           = "CRASH_MICRO";
  public const string GID_CRASH_SPORTS          = "CRASH_SPORTS";
  public const string GID_CRASH_SUPERLUX        = "CRASH_SUPERLUX";
  public const string GID_CRASH_TANK            = "CRASH_TANK";
  public const string GID_CRASH_TAXI            = "CRASH_TAXI";
  public const string GID_CRASH_TRACTOR         = "CRASH_TRACTOR";
  public const string GID_CRASH_TRUCK           = "CRASH_TRUCK";
  public const string GID_CRASH_WHITEVAN        = "CRASH_WVAN";
  public const string GID_EARN_CREDITS          = "EARN_CREDITS";
  public const string GID_EARN_S_CREDITS        = "EARN_S_CREDITS";
  public const string GID_HIT_ARCHWAY           = "HIT_ARCHWAY";
  public const string GID_HIT_BATTERSEA         = "HIT_BATTERSEA";
  public const string GID_HIT_BIGBEN            = "HIT_BIGBEN";
  public const string GID_HIT_BUCKINGHAM        = "HIT_BUCKINGHAM";
  public const string GID_HIT_DEALER            = "HIT_DEALER";
  public const string GID_HIT_LIGHTS            = "HIT_LIGHTS";
  public const string GID_HIT_NELSONCOL         = "HIT_NELSONCOL";
  public const string GID_HIT_PETROLSTATION     = "HIT_PETROLSTATION";
  public const string GID_HIT_PHONEBOX          = "HIT_PHONEBOX";
  public const string GID_HIT_PICCADILY         = "HIT_PICCADILY";
  public const string GID_HIT_POLICEBOX         = "HIT_POLICEBOX";
  public const string GID_HIT_POSTBOX           = "HIT_POSTBOX";
  public const string GID_HIT_PUB               = "HIT_PUB";
  public const string GID_HIT_SCAFFOLD          = "HIT_SCAFFOLD";
  public const string GID_HIT_SIGNS             = "HIT_SIGNS";
  public const string GID_HIT_SUBWAY            = "HIT_SUBWAY";
  public const string GID_HIT_TOWERLON          = "HIT_TOWERLON";
  public const string GID_DESTROY_HISTORIC      = "MULTI_HISTORIC";
  public const string GID_DESTROY_TOURIST       = "MULTI_TOURIST";
  public const string GID_DESTROY_CLASSIC       = "MULTI_CLASSIC";
  public const string GID_PASS_3WHEELER        = "PASS_3WHEELER";
  public const string GID_PASS_CARS            = "PASS_CARS";
  public const string GID_PASS_TRANSPORTER     = "PASS_CARTRAN";
  public const string GID_PASS_COACH           = "PASS_COACH";
  public const string GID_PASS_COURIER         = "PASS_COURIER";
  public const string GID_PASS_HIPPIE          = "PASS_HVAN";
  public const string GID_PASS_LIMOUSINE       = "PASS_LIMOUSINE";
  public const string GID_PASS_LONBUS          = "PASS_LONBUS";
  public const string GID_PASS_LUXURY          = "PASS_LUXURY";
  public const string GID_PASS_MICRO           = "PASS_MICRO";
  public const string GID_PASS_SPORTS          = "PASS_SPORTS";
  public const string GID_PASS_SUPERLUX        = "PASS_SUPERLUX";
  public const string GID_PASS_TANK            = "PASS_TANK";
  public const string GID_PASS_TANKER          = "PASS_PTANKER";
  public const string GID_PASS_TAXI            = "PASS_TAXI";
  public const string GID_PASS_TRACTOR         = "PASS_TRACTOR";
  public const string GID_PASS_TRUCK           = "PASS_TRUCK";
  public const string GID_PASS_WHITEVAN        = "PASS_WVAN";
  public const string GID_PASS_POLICE          = "PASS_POLICE";
  public const string GID_PASS_AMBULANCE       = "PASS_AMBO";
  public const string GID_PASS_FIRETRUCK       = "PASS_FIRE";
  public const string GID_USE_TAPLOSIVE        = "USE_TAPLOSIVE";
  public const string GID_PHYS_ARCHWAY         = "PHYS_ARCHWAY";
  public const string GID_PHYS_FLATROOF        = "PHYS_FLATROOF";

	static void LoadFromPlayerPrefs()
	{
		// Zero means nothing has been saved yet, so the first three rows are assigned.
		int started = PlayerPrefs.GetInt(MISSION_STARTED);
		if(started == 0)
		{
			StartMissionsFromStart();
		}
		else
		{
			// The default -1 leaves a slot empty if its key is missing.
			activeMissionIndex1 = PlayerPrefs.GetInt(MISSION_PREFIX + 1, -1);
			activeMissionIndex2 = PlayerPrefs.GetInt(MISSION_PREFIX + 2, -1);
			activeMissionIndex3 = PlayerPrefs.GetInt(MISSION_PREFIX + 3, -1);

			// Only globalProgression is restored; the per-run counters start fresh.
			if(ActiveMission1 != null)
				ActiveMission1.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 1));
			if(ActiveMission2 != null)
				ActiveMission2.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 2));
			if(ActiveMission3 != null)
				ActiveMission3.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 3));
		}
    
    // Saving straight away stores the started flag and the seeded indices.
    SaveToPlayerPrefs();
  }
  
  static void SaveToPlayerPrefs()
  {
    // After this, later loads restore from PlayerPrefs instead of seeding again.
    PlayerPrefs.SetInt(MISSION_STARTED, 1);

    PlayerPrefs.SetInt(MISSION_PREFIX + 1, activeMissionIndex1);
    PlayerPrefs.SetInt(MISSION_PREFIX + 2, activeMissionIndex2);
    PlayerPrefs.SetInt(MISSION_PREFIX + 3, activeMissionIndex3);

		// Progress is written only for filled slots, so an empty slot keeps whatever value was
		// stored before.
		if(ActiveMission1 != null)
			PlayerPrefs.SetFloat(MISSION_PROGRESS + 1, ActiveMission1.GlobalProgression);
		if(ActiveMission2 != null)
			PlayerPrefs.SetFloat(MISSION_PROGRESS + 2, ActiveMission2.GlobalProgression);
		if(ActiveMission3 != null)
			PlayerPrefs.SetFloat(MISSION_PROGRESS + 3, ActiveMission3.GlobalProgression);
  }
  
  static void StartMissionsFromStart() 
  {
    // The first three rows of MissionData.Data; AdvanceMission continues from row 3.
    activeMissionIndex1 = 0;
    activeMissionIndex2 = 1;
    activeMissionIndex3 = 2;
  }

	public delegate void MissionIndex(int index);
  /// <summary>
  /// Receives the slot number from 0 to 2, not the row index.
  /// </summary>
  public static event MissionIndex didCompleteMission;

  /// <summary>
  /// Reads the slot without a null check, so callers confirm the slot is filled first. It raises
  /// the event on every call while the mission is complete, not only the first time.
  /// </summary>
  static void CheckMissionComplete(int index)
  {
    if(index == 0 && ActiveMission1.Complete == true) 
    {
      if(didCompleteMission != null) didCompleteMission(0);
    }
    else if(index == 1 && ActiveMission2.Complete == true) 
    {
      if(didCompleteMission != null) didCompleteMission(1);
    }
    else if(index == 2 && ActiveMission3.Complete == true) 
    {
      if(didCompleteMission != null) didCompleteMission(2);
    } 
  }

  public static void IncrementProgression(string gid, float incrementAmount)
  {
    // Reports that arrive while the game-over screen is up are ignored.
    if(GameManager.Instance.GameOverScreen == false) 
    {
      // The slots are checked separately, so a GID shared by several active missions moves all of
      // them forward.
      if(ActiveMission1 != null && ActiveMission1.GID == gid) 
      {
        ActiveMission1.IncrementProgression(incrementAmount);
        // Saves after every increment so GLOBAL progress is kept even if the session ends
        // suddenly.
        PlayerPrefs.SetFloat(MISSION_PROGRESS + 1, ActiveMission1.GlobalProgression);
        CheckMissionComplete(0);
      }
      
      if(ActiveMission2 != null && ActiveMission2.GID == gid) 
      {
        ActiveMission2.IncrementProgression(incrementAmount);
        PlayerPrefs.SetFloat(MISSION_PROGRESS + 2, ActiveMission2.GlobalProgression);
        CheckMissionComplete(1);
      }
      
      if(ActiveMission3 != null && ActiveMission3.GID == gid) 
      {
        ActiveMission3.IncrementProgression(incrementAmount);
        PlayerPrefs.SetFloat(MISSION_PROGRESS + 3, ActiveMission3.GlobalProgression);
        CheckMissionComplete(2);
      }
    }
  }
  
  /// <summary>
  /// Unlike the other report methods, this one also runs while the game-over screen is showing.
  /// </summary>
  public static void SetVal(string gid, int val)
  {
    if(ActiveMission1 != null && ActiveMission1.GID == gid) 
    {
      ActiveMission1.SetVal(val);
      CheckMissionComplete(0);
    }
    
    if(ActiveMission2 != null && ActiveMission2.GID == gid) 
    {
      ActiveMission2.SetVal(val);
      CheckMissionComplete(1);
    }
    
    if(ActiveMission3 != null && ActiveMission3.GID == gid) 
    {
      ActiveMission3.SetVal(val);
      CheckMissionComplete(2);
    }  
  }

  /// <summary>
  /// The kill count is the number of kills from one shot; it is pushed into each matching
  /// CONSECUTIVE window.
  /// </summary>
  public static void ReportConsecutive(string gid, int killCount) 
  {
    if(GameManager.Instance.GameOverScreen == false) 
    {
      if(ActiveMission1 != null && ActiveMission1.GID == gid) 
      {
        ActiveMission1.ReportConsecutive(killCount);
        CheckMissionComplete(0);
      }
      
      if(ActiveMission2 != null && ActiveMission2.GID == gid) 
      {
        ActiveMission2.ReportConsecutive(killCount);
        CheckMissionComplete(1);
      }
      
      if(ActiveMission3 != null && ActiveMission3.GID == gid) 
      {
        ActiveMission3.ReportConsecutive(killCount);
        CheckMissionComplete(2);
      }
    }
  }

  /// <summary>
  /// Adds a new age-0 occurrence to each matching mission; UpdateActiveMissions must keep running
  /// for them to expire.
  /// </summary>
  public static void ReportTimedOccurance(string gid) 
  {
    if(GameManager.Instance.GameOverScreen == false) 
    {
      if(ActiveMission1 != null && ActiveMission1.GID == gid) 
      {
        ActiveMission1.ReportTimedOccurance();
        CheckMissionComplete(0);
      }
      
      if(ActiveMission2 != null && ActiveMission2.GID == gid) 
      {
        ActiveMission2.ReportTimedOccurance();
        CheckMissionComplete(1);
      }
      
      if(ActiveMission3 != null && ActiveMission3.GID == gid) 
      {
        ActiveMission3.ReportTimedOccurance();
        CheckMissionComplete(2);
      }
    }
  }

  /// <summary>
  /// The completion check after invalidating can still fire when the mission was already complete.
  /// </summary>
  public static void InvalidateMission(string gid)
  {
    if(ActiveMission1 != null && ActiveMission1.GID == gid) 
    {
      ActiveMission1.Invalidate();
      CheckMissionComplete(0);
    }
    
    if(ActiveMission2 != null && ActiveMission2.GID == gid) 
    {
      ActiveMission2.Invalidate();
      CheckMissionComplete(1);
    }
    
    if(ActiveMission3 != null && ActiveMission3.GID == gid) 
    {
      ActiveMission3.Invalidate();
      CheckMissionComplete(2);
    }
  }
  
  /// <summary>
  /// Starts a new attempt for each filled slot while keeping GLOBAL progress.
  /// </summary>
  public static void ResetActiveMissions() 
  {
    if(ActiveMission1 != null) ActiveMission1.Reset();
    if(ActiveMission2 != null) ActiveMission2.Reset();
    if(ActiveMission3 != null) ActiveMission3.Reset();
  }
  
  public static void UpdateActiveMissions(float deltaTime)
  {
    // Only TIMED missions are aged; while the game-over screen is up, ages stay where they are.
    if(GameManager.Instance.GameOverScreen == false) 
    {
      if(ActiveMission1 != null && ActiveMission1.Type == "TIMED")
        ActiveMission1.UpdateTimer(deltaTime);
      
      if(ActiveMission2 != null && ActiveMission2.Type == "TIMED")
        ActiveMission2.UpdateTimer(deltaTime);
      
      if(ActiveMission3 != null && ActiveMission3.Type == "TIMED")
        ActiveMission3.UpdateTimer(deltaTime);
    }
  }
	
	public static int CompletedCount
	{
		get
		{
			// An empty slot is taken as a sign that the rows have run out. Example: with 50 rows
			// and one empty slot, this gives 50 + 1 - 3 = 48.
			if(activeMissionIndex1 == -1 || activeMissionIndex2 == -1 || activeMissionIndex3 == -1)
			{			
				int emptySlots = 0;
				if(activeMissionIndex1 == -1)
					emptySlots++;
				if(activeMissionIndex2 == -1)
					emptySlots++;
				if(activeMissionIndex3 == -1)
					emptySlots++;
				
				return MissionData.Data.Length + (emptySlots - 3);
			}
			
			// Rows are handed out in order, so the highest active index minus 2 is the number of
			// earlier rows already finished. Example: indices 4, 5 and 6 give 4.
			int count = Mathf.Max(new int[]{activeMissionIndex1, activeMissionIndex2, activeMissionIndex3}) - 2;
			
			// The else-if chain adds at most one, even if more than one slot is complete.
			if(ActiveMission1.Complete)
				count++;
			else if(ActiveMission2.Complete)
				count++;
			else if(ActiveMission3.Complete)
				count++;
			
			return count;
		}
	}
	
	public static int TotalCount
	{
		get
		{
			return MissionData.Data.Length;
		}		
	}
	
	public static bool GetMissionActive(int index) 
	{
		if(index == 0)
			return activeMissionIndex1 != -1;

		if(index == 1)
			return activeMissionIndex2 != -1;
		
		if(index == 2)
			return activeMissionIndex3 != -1;			
		
		return false;
	}
		
	public static float GetMissionProgress(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return Mathf.Min(ActiveMission1.GenericProgress, ActiveMission1.Param1);

		if(ActiveMission2 != null && index == 1)
			return Mathf.Min(ActiveMission2.GenericProgress, ActiveMission2.Param1);

		if(ActiveMission3 != null && index == 2)
			return Mathf.Min(ActiveMission3.GenericProgress, ActiveMission3.Param1);
			
		return 0;
	}
	
	public static float GetMissionParam1(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return ActiveMission1.Param1;

		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.Param1;

		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.Param1;
			
		return 0;
	}
	
	public static void AdvanceMission(int index) 
	{
		// The next unused row: with slots 0, 1 and 2 and slot 0 complete, CompletedCount is 2 - 2
		// + 1 = 1, which gives row 3.
		int nextIndex = CompletedCount + 2;
		// When the rows have run out, the slot keeps its current index.
		if(nextIndex < TotalCount)
		{
			if(index == 0)
				activeMissionIndex1 = nextIndex;
			else if(index == 1)
				activeMissionIndex2 = nextIndex;
			else if(index == 2)
				activeMissionIndex3 = nextIndex;
				
			// CompletedCount is worked out again after the slot changes, and a named analytics
			// event is reported at certain totals.
			if(CompletedCount == 5 || CompletedCount == 20 || CompletedCount == 35 || CompletedCount == 50 || CompletedCount == 100 || CompletedCount == TotalCount)
				NPFlurryController.ReportSingleEvent("Missions " + CompletedCount.ToString() + " Complete");

		}	
		
		// Saves whether or not a slot was changed.
		SaveToPlayerPrefs();
	}
	
	public static string GetMissionName(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return ActiveMission1.Name;

		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.Name;

		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.Name;
			
		return string.Empty;
	}

  /// <summary>
  /// Desc is used as a format string, with the target as argument 0.
  /// </summary>
  public static string GetMissionDescription(int index)
  {
    if (ActiveMission1 != null && index == 0)
    {
      // TIMED shows Param1 + 1 because Complete needs strictly more than Param1 occurrences.
      if(ActiveMission1.Type == "TIMED")
        return string.Format(ActiveMission1.Desc, ActiveMission1.Param1 + 1);

      return string.Format(ActiveMission1.Desc, ActiveMission1.Param1);
    }

    if (ActiveMission2 != null && index == 1)
    {
      if(ActiveMission2.Type == "TIMED")
        return string.Format(ActiveMission2.Desc, ActiveMission2.Param1 + 1);

      return string.Format(ActiveMission2.Desc, ActiveMission2.Param1);
    }

    if (ActiveMission3 != null && index == 2)
    {
      if(ActiveMission3.Type == "TIMED")
        return string.Format(ActiveMission3.Desc, ActiveMission3.Param1 + 1);

      return string.Format(ActiveMission3.Desc, ActiveMission3.Param1);
    }

    return string.Empty;
  }
  
  public static bool GetMissionComplete(int index)
	{
		if(ActiveMission1 != null && index == 0)
			return ActiveMission1.Complete;
		
		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.Complete;
		
		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.Complete;
			
		return false;
	}
	
	/// <summary>
	/// Returns -1 when the slot is empty or the index is out of range.
	/// </summary>
	public static int GetMissionImageID(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return ActiveMission1.IID;

		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.IID;

		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.IID;
			
		return -1;
	}
	
	/// <summary>
	/// Gives the mission's Credits reward, or -1 for an empty slot or an index out of range.
	/// </summary>
	public static int GetMissionCoins(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return ActiveMission1.Credits;

		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.Credits;

		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.Credits;
			
		return -1;
	}
	
	public static string GetMissionGID(int index)
	{
		if(ActiveMission1 != null && index == 0) 
			return ActiveMission1.GID;

		if(ActiveMission2 != null && index == 1)
			return ActiveMission2.GID;

		if(ActiveMission3 != null && index == 2)
			return ActiveMission3.GID;
			
		return string.Empty;
	}
	
  /// <summary>
  /// Until this runs, all three slots are -1, and every query treats them as empty.
  /// </summary>
  public static void Initialize()
  {
    if(!initialized)
    {
      initialized = true;
      LoadFromPlayerPrefs();
    }
  }
}

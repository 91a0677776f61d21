using System;
using System.Collections;
using UnityEngine;
using DallaVo;

// Fields the game scene fills (public, set in the scene as Unity's inspector would):
//   allowedVehicles                the level's base spawn prefabs (VehicleController[]).
//   bike, reliantRobin, mini, taxi, hippieVan, whiteVan, luxury, sports, bentley, limo, tractor, londonBus,
//   carTransporter, tank, ambulance, fireTruck, policeCar, fuelTanker, digger, fireworksTruck, jetcar,
//   cementMixer, icecreamVan      the 23 shop vehicle prefabs (VehicleController); a null one is never added.
//   playerLanes                    the player's lanes (LaneController[], their playerControlled set); lanes parallel
//                                  to playerLanes[0] share its light, the crossing ones get the other light.
//   soundClips                     an AudioClip per SOUND, indexed by (int)SOUND; a missing clip stays silent.
//   txt_gameOverScore, txt_gameOverDamage, txt_gameOverCash
//                                  the game-over panel's stamp texts (SpriteText). May be left empty.
// Tuning with defaults: stoppingDistance, maxWaitTime, taxiHornDelay, continueDelay.

/// <summary>
/// One per game scene: owns the round (lights, score, damage, cash, round end and game over) and
/// plays the junction's sound effects.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static volatile GameManager _instance;
	private static object _lock = new object();
	
	#region Scene fields
	
	public VehicleController[] allowedVehicles = new VehicleController[0];
	
	public VehicleController bike;
	public VehicleController reliantRobin;
	public VehicleController mini;
	public VehicleController taxi;
	public VehicleController hippieVan;
	public VehicleController whiteVan;
	public VehicleController luxury;
	public VehicleController sports;
	public VehicleController bentley;
	public VehicleController limo;
	public VehicleController tractor;
	public VehicleController londonBus;
	public VehicleController carTransporter;
	public VehicleController tank;
	public VehicleController ambulance;
	public VehicleController fireTruck;
	public VehicleController policeCar;
	public VehicleController fuelTanker;
	public VehicleController digger;
	public VehicleController fireworksTruck;
	public VehicleController jetcar;
	public VehicleController cementMixer;
	public VehicleController icecreamVan;
	
	public LaneController[] playerLanes = new LaneController[0];
	
	public AudioClip[] soundClips = new AudioClip[Enum.GetValues(typeof(SOUND)).Length];
	
	public SpriteText txt_gameOverScore;
	public SpriteText txt_gameOverDamage;
	public SpriteText txt_gameOverCash;
	
	#endregion
	
	#region Tuning
	
	/// <summary>
	/// Gap kept before a lane's stop point, and the clearance a lane needs at its start to spawn.
	/// </summary>
	public float stoppingDistance = 2f;
	
	/// <summary>
	/// A vehicle that waited this long (or more) scores only its minimum points.
	/// </summary>
	public float maxWaitTime = 10f;
	
	/// <summary>
	/// Seconds after a taxi horn before another taxi may sound.
	/// </summary>
	public float taxiHornDelay = 5f;
	
	/// <summary>
	/// Seconds between the round's end and the crash "continue" button (and the first crash or jam tutorial).
	/// </summary>
	public float continueDelay = 2f;
	
	#endregion
	
	#region Round state
	
	public bool customTune = false;
	public bool playerTruck = false;
	public bool playerBus = false;
	
	/// <summary>
	/// Credits earned this round; added to the balance by GameOverLogic.
	/// </summary>
	public int iCashEarned = 0;
	
	/// <summary>
	/// Counts down to 0; a taxi only sounds its horn at 0.
	/// </summary>
	public float taxiTimer = 0f;
	
	private bool gameOver = false;
	private bool gameOverScreen = false;
	private bool trafficJam = false;
	private bool jamFinished = false;
	private bool roundEnded = false;
	
	private int score = 0;
	private float damageScore = 0f;
	
	private bool firstDirectionGreen = true;
	private int emergencyVehiclesInZone = 0;
	
	private AudioSource[] soundSources;
	
	#endregion
	
	private GameManager(){}
	
	#region Properties
	
	/// <summary>
	/// The round has ended (a crash or a jam).
	/// </summary>
	public bool GameOver
	{
		get { return gameOver; }
		set { gameOver = value; }
	}
	
	/// <summary>
	/// The game-over screen is showing; set by GameOverLogic.
	/// </summary>
	public bool GameOverScreen
	{
		get { return gameOverScreen; }
	}
	
	public bool TrafficJam
	{
		get { return trafficJam; }
		set { trafficJam = value; }
	}
	
	public bool JamFinished
	{
		get { return jamFinished; }
		set { jamFinished = value; }
	}
	
	public int Score
	{
		get { return score; }
	}
	
	public int DamageScore
	{
		get { return (int)damageScore; }
	}
	
	#endregion
	
	void MyAwake()
	{
		// One source per sound, so different effects overlap instead of cutting each other off.
		int count = Enum.GetValues(typeof(SOUND)).Length;
		soundSources = new AudioSource[count];
		for(int i = 0; i < count; i++)
		{
			soundSources[i] = gameObject.AddComponent<AudioSource>();
			soundSources[i].clip = GetAudioClip((SOUND)i);
		}
	}
	
	void Start()
	{
		// A GameManager made on demand outside a game scene runs no round.
		if(!Application.loadedLevelName.Contains("Game"))
			return;
		
		// Per-round mission counters start again with every round; GLOBAL progress is kept.
		MissionSystem.ResetActiveMissions();
		
		ShowScore();
		
		// The very first game opens the tutorial, which holds the lanes until it is closed.
		if(PlayerPrefs.GetInt("FirstTime") == 0)
		{
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_1, false, true);
		}
	}
	
	void Update()
	{
		if(taxiTimer > 0)
		{
			taxiTimer -= Time.deltaTime;
			if(taxiTimer < 0)
				taxiTimer = 0;
		}
		
		// Lanes and vehicles only set the flag; the round's end is handled once, here.
		if(gameOver && !roundEnded)
		{
			roundEnded = true;
			RoundEnded();
		}
		
		// After the round's end the cameras aim at the aim cube, which follows the crashed vehicles.
		if(gameOver)
			CameraManager.Instance.UpdateAverageCollisionLocation();
	}
	
	#region Lights
	
	/// <summary>
	/// True when this lane must stop at its stop point: a player lane whose light is red. Other lanes
	/// have no light.
	/// </summary>
	public bool ShouldStop(LaneController lane)
	{
		if(lane == null || !lane.playerControlled)
			return false;
		
		return IsFirstDirection(lane) != firstDirectionGreen;
	}
	
	private bool IsFirstDirection(LaneController lane)
	{
		Vector3 reference = Vector3.right;
		
		if(playerLanes != null && playerLanes.Length > 0 && playerLanes[0] != null)
			reference = playerLanes[0].transform.TransformDirection(Vector3.right);
		
		Vector3 laneDirection = lane.transform.TransformDirection(Vector3.right);
		
		// Lanes both ways along the same road share a light.
		return Mathf.Abs(Vector3.Dot(reference.normalized, laneDirection.normalized)) > 0.5f;
	}
	
	/// <summary>
	/// The traffic-light button was tapped: during the round it swaps the lights; once the round has
	/// ended it sets off a tap bomb at the tap point.
	/// </summary>
	public void ReceiveInput()
	{
		if(gameOverScreen || PopupManager.Instance.CurrentPopup || GameNav.Instance.IsPaused)
			return;
		
		if(!gameOver)
		{
			firstDirectionGreen = !firstDirectionGreen;
			PlaySound(firstDirectionGreen ? SOUND.LIGHTS_GO : SOUND.LIGHTS_STOP);
		}
		else
		{
			PowerupManager.Instance.PlayerExplosion();
		}
	}
	
	public void AddEmergencyVehicleInTriggerZone()
	{
		emergencyVehiclesInZone++;
	}
	
	public void RemoveEmergencyVehicleFromTriggerZone()
	{
		if(emergencyVehiclesInZone > 0)
			emergencyVehiclesInZone--;
	}
	
	#endregion
	
	#region Scoring
	
	/// <summary>
	/// A vehicle got through a player lane.
	/// </summary>
	public void AwardPoints(int points, int laneIndex, bool skipped)
	{
		score += points;
		ShowScore();
		
		if(UIController_Game.Instance.LaneScores != null)
		{
			foreach(LaneScore laneScore in UIController_Game.Instance.LaneScores)
			{
				if(laneScore != null && laneScore.laneIndex == laneIndex)
					laneScore.Show(points, skipped);
			}
		}
	}
	
	/// <summary>
	/// Crash damage after the round's end; counted until the game-over screen shows.
	/// </summary>
	public void AwardDamage(float damage)
	{
		if(gameOverScreen)
			return;
		
		damageScore += damage;
	}
	
	private void ShowScore()
	{
		if(UIController_Game.Instance.Txt_MainScore != null)
			UIController_Game.Instance.Txt_MainScore.Text = score.ToString("N0");
	}
	
	#endregion
	
	#region Round end
	
	private void RoundEnded()
	{
		GameNav.Instance.DismissTip();
		// The traffic-light button goes; taps now set off bombs.
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Crash, false);
		StartCoroutine(BringInContinue(continueDelay));
	}
	
	private IEnumerator BringInContinue(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(trafficJam)
		{
			if(AppController.Instance.FirstJam)
				PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_Jam, false, false);
		}
		else if(AppController.Instance.FirstCrash)
		{
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_Crash, false, false);
		}
		
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.DelayedCrash, true);
	}
	
	/// <summary>
	/// The crash "continue" was pressed: pays the round's cash, reports it, and brings in the
	/// game-over panel (through the hi-score popup on a new best).
	/// </summary>
	public void GameOverLogic()
	{
		int damage = (int)damageScore;
		
		CurrencyManager.AddCurrency(iCashEarned);
		
		// Mission reports are ignored once GameOverScreen is set, so they go first.
		MissionSystem.IncrementProgression(MissionSystem.GID_EARN_CREDITS, iCashEarned);
		MissionSystem.IncrementProgression(MissionSystem.GID_EARN_S_CREDITS, iCashEarned);
		
		ChallengeManager.Instance.ReportRound(score, damage);
		
		if(txt_gameOverScore != null)
			txt_gameOverScore.Text = score.ToString("N0");
		if(txt_gameOverDamage != null)
			txt_gameOverDamage.Text = damage.ToString("N0");
		if(txt_gameOverCash != null)
			txt_gameOverCash.Text = iCashEarned.ToString("N0");
		
		gameOverScreen = true;
		
		StartCoroutine(BringInGameOver());
	}
	
	private IEnumerator BringInGameOver()
	{
		// A popup still open (or still fading out) would swallow the hi-score popup.
		while(PopupManager.Instance.CurrentPopup)
			yield return null;
		
		if(ChallengeManager.Instance.NewBestScore || ChallengeManager.Instance.NewBestDamage)
		{
			// Dismissing the hi-score popup brings in the game-over panel.
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.HiScore, false, false);
		}
		else
		{
			GameNav.Instance.BringInGameOver();
		}
	}
	
	#endregion
	
	#region Sound
	
	public void PlaySound(SOUND sound)
	{
		if(sound == SOUND.BEEP_BEEP || sound == SOUND.BEEEEEEEP)
			taxiTimer = taxiHornDelay;
		
		int index = (int)sound;
		
		if(soundSources == null || index < 0 || index >= soundSources.Length)
			return;
		
		AudioSource source = soundSources[index];
		source.clip = GetAudioClip(sound);
		
		if(source.clip != null)
			source.Play();
	}
	
	public void PlaySkid()
	{
		PlaySound((SOUND)UnityEngine.Random.Range((int)SOUND.SKID_1, (int)SOUND.SKID_3 + 1));
	}
	
	public void PlayAccelerate(VehicleController.AccelerationType type)
	{
		switch(type)
		{
		case VehicleController.AccelerationType.Heavy:
			PlaySound(SOUND.ACCELERATE_HEAVY);
			break;
		case VehicleController.AccelerationType.Sports:
			PlaySound(SOUND.ACCELERATE_SPORTS);
			break;
		case VehicleController.AccelerationType.Tractor_Tank:
			PlaySound(SOUND.ACCELERATE_TRACTOR_TANK);
			break;
		case VehicleController.AccelerationType.Jet:
			PlaySound(SOUND.ACCELERATE_JET);
			break;
		default:
			PlaySound(SOUND.ACCELERATE_GENERAL);
			break;
		}
	}
	
	/// <summary>
	/// Harder impacts play heavier crashes: below 10 CRASH_1, below 20 CRASH_2, below 30 CRASH_3,
	/// else CRASH_4.
	/// </summary>
	public void PlayCrash(float impactSpeed)
	{
		int step = (int)(impactSpeed / 10f);
		if(step < 0)
			step = 0;
		if(step > 3)
			step = 3;
		
		PlaySound((SOUND)((int)SOUND.CRASH_1 + step));
	}
	
	/// <summary>
	/// A random car alarm.
	/// </summary>
	public SOUND GetAlarm()
	{
		return (SOUND)UnityEngine.Random.Range((int)SOUND.ALARM_1, (int)SOUND.ALARM_5 + 1);
	}
	
	public AudioClip GetAudioClip(SOUND sound)
	{
		int index = (int)sound;
		
		if(soundClips == null || index < 0 || index >= soundClips.Length)
			return null;
		
		return soundClips[index];
	}
	
	#endregion
	
	public static GameManager Instance
	{
	    get
	    {
			if (_instance == null) 
			{
				lock (_lock) 
				{
					GameObject managerGO = new GameObject();
					managerGO.AddComponent("GameManager");
					_instance = managerGO.GetComponent<GameManager>();
					managerGO.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
	}
	
	void Awake ()
	{
		if (_instance != null && _instance != this) 
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			if(_instance == null) _instance = GetComponent<GameManager>();
		}
		MyAwake();
	}
}

/*
 * Singleton holding the tap-bomb count and its unlimited unlock, saved in PlayerPrefs.
 * SetUpPowerups must run first to load or seed the count. PlayerExplosion spends a use and ray
 * casts from the pointer to spawn a large explosion where it hits. tapsplosionInEffect counts tap
 * blasts from the last two seconds; RandomExplosion reads it to scale damage.
 */
using UnityEngine;
using System.Collections;

public class PowerupManager : MonoBehaviour
{
	//instancing
	private static volatile PowerupManager _instance;
	private static object _lock = new object();
	
	
	/// <summary>
	/// Each tap blast adds one here for two seconds, so a value of zero means no tap blast is
	/// recent.
	/// </summary>
	public int tapsplosionInEffect = 0;
	
	private bool unlimitedTaps;
	
	private int uses = 0;
	
	private bool hasUsedExplosion = false;
	
	private PowerupManager () {}
	
	

	public bool UnlimitedTaps
	{
		get
		{
			return unlimitedTaps;
		}
		
		set
		{
			unlimitedTaps = value;
		}
	}
	
	/// <summary>
	/// On first run the starting count is a coin flip between 100 and 250, because
	/// Random.Range(0,2) returns 0 or 1. The result is reported as an event and saved. Later runs
	/// read the saved count, which is 0 when the key is missing.
	/// </summary>
	public void SetUpPowerups ()
	{
		if(AppController.Instance.FirstTime)
		{
			int rand = Random.Range(0,2);
				
			if(rand == 0)
			{
				uses = 100;
			}else{
				uses = 250;
			}
			
			NPFlurryController.ReportSingleEvent ("AB_TapBombStartingAmount_" + uses);
			
			PlayerPrefs.SetInt("Powerup_Uses_AfterTouch", uses);
		}else{
			uses = PlayerPrefs.GetInt("Powerup_Uses_AfterTouch");
		}
		
		// Any nonzero UnlockTaps value turns on unlimited taps.
		unlimitedTaps = PlayerPrefs.GetInt("UnlockTaps") == 0 ? false : true;
	}
	
	public void AddUses (int uses) 
	{
		this.uses += uses;
		
		SavePowerupData ();
	}
	
	public int GetUses ()
	{
		return uses;
	}
	
	public void PlayerExplosion ()
	{
		if((uses > 0) || unlimitedTaps)
		{
			// The use is spent before the ray cast, so a tap that hits nothing on the explosion
			// mask still costs one.
			if(!unlimitedTaps)
			{
				uses --;
			}
				
			RaycastHit hit;
			//create a ray from the mouse position
			if(Physics.Raycast(CameraManager.Instance.Controller.currentCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, CameraManager.Instance.Controller.currentCamera.nearClipPlane)), out hit, float.PositiveInfinity, SpecialEffectsManager.Instance.explosionMask))
			{
				MissionSystem.IncrementProgression("USE_TAPLOSIVE", 1f);
				StartCoroutine(EligibleToExplode(2f));
				
				GameObject explosionHolder = new GameObject("Hit point");
				// The blast is placed two units below the hit point.
				explosionHolder.transform.position = new Vector3(hit.point.x, hit.point.y - 2, hit.point.z);
				
				RandomExplosion exp = explosionHolder.AddComponent<RandomExplosion>();
				
				exp.transform.parent = explosionHolder.transform;

				// Tap blasts always go off immediately, with force 5000 and radius 30, and never
				// trigger matrix mode.
				exp.Detonate(RandomExplosion.ExplosionType.Large, explosionHolder.transform.position, 0, 0, 100, 5000, 30, false, false);
			}
		}else{
			TextManager.Instance.ShowText(true, false, "OUT OF TAP EXPLOSIONS!");
			StartCoroutine(HideText());
		}
	}
	
	IEnumerator EligibleToExplode (float waitTime)
	{
		tapsplosionInEffect ++;
		
		yield return new WaitForSeconds(waitTime);
		
		tapsplosionInEffect --;
	}
	
	IEnumerator HideText ()
	{
		yield return new WaitForSeconds(3f);
		
		if(Application.loadedLevelName.Contains("Game"))
		{
			TextManager.Instance.ShowText(false, false, "");
		}
	}
	
	public void SavePowerupData ()
	{
		// While taps are unlimited the stored count is left unchanged, so it is still there if the
		// unlock is removed.
		if(!unlimitedTaps)
		{
			PlayerPrefs.SetInt("Powerup_Uses_AfterTouch", uses);
		}
	}

	/// <summary>
	/// Pausing the app saves the count and flushes PlayerPrefs, because a paused app may be closed
	/// without further callbacks.
	/// </summary>
	void OnApplicationPause (bool paused)
	{
		if(paused)
		{
			SavePowerupData();
			
			//Flush the data out to disk
			PlayerPrefs.Save();
		}
	}
	
	#region Interface
	public static PowerupManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject go = new GameObject();
					go.AddComponent("PowerupManager");
					_instance = go.GetComponent<PowerupManager>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	#endregion
	
	/// <summary>
	/// A later duplicate destroys its own GameObject; the kept instance survives scene loads.
	/// </summary>
	void Awake()
	{

			if(_instance != null && _instance != this)
			{
				Destroy(this.gameObject);
				return;
			}else if(_instance == null){
				_instance = GetComponent<PowerupManager>();
			}
			
			DontDestroyOnLoad(gameObject);
		
	}
}

/*
 * Runs the game-over score reveal: three result objects shrink from large to full size one after
 * another, each landing with a camera shake, particles and a sound. After the last one, every
 * MissionHandler runs its game-over logic and the credits panel slides in. Each shrink step is its
 * own coroutine that restarts itself, and currentStamp carries which object is in play from one
 * step to the next. The class keeps one instance per scene: Awake destroys any duplicate
 * GameObject, and Instance builds a bare one when none exists.
 */
using UnityEngine;
using System.Collections;

public class Controller_GameOver : MonoBehaviour 
{
	private static volatile Controller_GameOver _instance;
	private static object _lock = new object();
	
	[SerializeField] private GameObject go_score;
	[SerializeField] private GameObject go_damage;
	[SerializeField] private GameObject go_cash;
	
	[SerializeField] private GameObject particles_stamp;
	[SerializeField] private GameObject particles_final;
	
	[SerializeField] private MissionHandler[] missions;
	
	[SerializeField] private AudioSource AS_crash;
	[SerializeField] private AudioSource AS_kerching;
	
	[SerializeField] private CameraShakeUI shake;
	
	[SerializeField] private UIPanel panel_credits;
	
	private GameObject currentStamp;
	/// <summary>
	/// Set by Start, which Unity runs after the first OnEnable, so the reveal starts only on later
	/// enables.
	/// </summary>
	private bool started = false;
	
	private Controller_GameOver()
	{
	}

	// Use this for initialization
	void Start () 
	{
		started = true;
		currentStamp = go_score;
		// Zero scale hides all three until their turn; StampScore treats a scale of 0 or less as
		// not yet started and jumps it to 10.
		go_score.transform.localScale = go_damage.transform.localScale = go_cash.transform.localScale = new Vector3(0,0,0);
	}
	
	void OnEnable()
	{
		if(started)
			StartCoroutine(StampScore(0.5f));
	}
	
	public void CreditsRung()
	{
		Instantiate(particles_final, go_cash.transform.position, Quaternion.identity);
	}
	
	private IEnumerator StampScore(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		if(currentStamp.transform.localScale.x <= 0) 
		{
			currentStamp.transform.localScale = new Vector3(10,10,10); 
		}
			
		// At 60 fps deltaTime is about 0.0167, so each step removes about 0.83, and the drop from
		// 10 to below 1 takes about 11 steps spaced 0.01 s apart.
		currentStamp.transform.localScale -= new Vector3(50,50,50) * Time.deltaTime;
		
		if(currentStamp.transform.localScale.x < 1)
		{
			currentStamp.transform.localScale = new Vector3(1,1,1);
			shake.Shake();
			
			if(currentStamp == go_score)
			{
				currentStamp = go_damage;
				Instantiate(particles_stamp, go_score.transform.position, Quaternion.identity);
				AS_crash.Play();
				StartCoroutine(StampScore(0.5f));
			}
			else if(currentStamp == go_damage)
			{
				currentStamp = go_cash;
				Instantiate(particles_stamp, go_damage.transform.position, Quaternion.identity);
				AS_crash.Play();
				StartCoroutine(StampScore(0.5f));
			}
			else if(currentStamp == go_cash)
			{
				Instantiate(particles_stamp, go_cash.transform.position, Quaternion.identity);
				AS_kerching.Play();
				
				// Runs only after the third stamp lands, so mission results appear after the cash
				// figure.
				foreach(MissionHandler m in missions)
				{
					m.GameOverLogic();
				}
				StartCoroutine(BringInCreditsPanel(0.5f));
				
			}
		}
		else
		{
			StartCoroutine(StampScore(0.01f));
		}
	}
	
	private IEnumerator BringInCreditsPanel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		panel_credits.BringIn();	
	}
	
	public static Controller_GameOver Instance
	{
	    get
	    {
			if (_instance == null) 
			{
				lock (_lock) 
				{
					GameObject controller = new GameObject();
					controller.AddComponent("Controller_GameOver");
					_instance = controller.GetComponent<Controller_GameOver>();
					controller.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
	}
	
	void Awake ()
	{
		// A second copy destroys its whole GameObject, leaving the first instance as the one
		// Instance returns.
		if (_instance != null && _instance != this) 
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			if(_instance == null)_instance = GetComponent<Controller_GameOver>();		
		}
	}
}

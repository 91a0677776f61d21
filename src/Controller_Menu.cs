/*
 * Menu audio holder kept as a single instance. Start plays the main theme straight away when
 * returning from a game, and otherwise plays the intro and schedules the theme. Awake destroys the
 * GameObject of any second copy, and Instance creates a new host object when none exists yet.
 */
using UnityEngine;
using System.Collections;

public class Controller_Menu : MonoBehaviour
{
	private static volatile Controller_Menu _instance;
	private static object _lock = new object();
	
	[SerializeField]
	private AudioSource forward;
	
	[SerializeField]
	private AudioSource backward;
	
	[SerializeField]
	private AudioSource intro;
	
	[SerializeField]
	private AudioSource mainTheme;
	
	[SerializeField]
	private AudioSource acceleration;
	
	[SerializeField]
	private AudioSource purchaseSuccess;
	
	[SerializeField]
	private AudioSource purchaseFail;
	
	private Controller_Menu() {}
	
	public AudioSource AS_Forward {
	    get { return forward; }
	}
	
	public AudioSource AS_Backward {
	    get { return backward; }
	}
	
	public AudioSource AS_Acceleration {
	    get { return acceleration; }
	}
	
	public AudioSource AS_PurchaseSuccess {
	    get { return purchaseSuccess; }
	}
	
	public AudioSource AS_PurchaseFail {
	    get { return purchaseFail; }
	}
	
	// Plays the intro, then the main theme once it has nearly finished
	void Start()
	{
		if (MenuNav.fromGame)
		{
			mainTheme.Play ();	
		}
		else
		{
			intro.Play ();
			// The theme starts at 97% of the intro's length so that the two overlap slightly; e.g.
			// a 60 s intro hands over at 58.2 s. WaitForSeconds counts scaled time.
			StartCoroutine(TimeToMainTheme(intro.clip.length*0.97f));
		}
	}
	
	IEnumerator TimeToMainTheme(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		mainTheme.Play();
	}
	
	public static Controller_Menu Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (_lock)
				{
					// With no instance registered, a new GameObject is made and the component is
					// added by its type name.
					GameObject c = new GameObject();
					c.AddComponent("Controller_Menu");
					_instance = c.GetComponent<Controller_Menu>();
					c.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	
	void Awake() {
		
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else if (_instance == null)
		{
			_instance = GetComponent<Controller_Menu>();
		}
	}
}

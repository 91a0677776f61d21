/*
 * Owns the in-game HUD references and exposes them through read-only properties for other
 * controllers. EnableAssets shows or hides groups of HUD objects by DisplayType. Flash fades a
 * white full-screen sprite up and back down with chained coroutines while hiding the overlay.
 * Mission completions arrive through the static MissionSystem.didCompleteMission event, subscribed
 * in Start and removed in OnDestroy, and open the mission popup. Awake keeps one instance per
 * scene and then positions the popup in MyAwake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIController_Game : MonoBehaviour 
{
	private static volatile UIController_Game _instance;
	private static object _lock = new object();
	
	[SerializeField] private Camera uiCamera;
	[SerializeField] private UIStateToggleBtn btn_trafficLights;
	
	[SerializeField] private GameObject go_crash_continue;
	[SerializeField] private GameObject go_pause;
	[SerializeField] private GameObject go_scoreBackground;
	[SerializeField] private GameObject go_missionPopup;
	
	[SerializeField] private GameObject go_pause_soundOn;
	[SerializeField] private GameObject go_pause_soundOff;
	
	[SerializeField] private List<LaneScore> laneScores;
	[SerializeField] private SpriteText txt_mainScore;
	
	[SerializeField] private PackedSprite ps_whiteFlash;
	
	[SerializeField] private AudioSource AS_forward;
	[SerializeField] private AudioSource AS_backward;
	
	private UIController_Game(){}
	
	public Camera UICamera
	{
		get { return uiCamera; }
	}
	public UIStateToggleBtn Btn_TrafficLights
	{
		get {return btn_trafficLights;}
	}
	
	public List<LaneScore> LaneScores
	{
		get {return laneScores;}
	}
	
	public SpriteText Txt_MainScore
	{
		get {return txt_mainScore;}
	}
	
	public GameObject GO_MissionPopup
	{
		get {return go_missionPopup;}
	}
	
	public GameObject GO_SoundOn
	{
		get {return go_pause_soundOn;}
	}
	
	public GameObject GO_SoundOff
	{
		get {return go_pause_soundOff;}
	}
	
	public AudioSource AS_Forward
	{
		get {return AS_forward;}
	}
	
	public AudioSource AS_Backward
	{
		get {return AS_backward;}
	}
	
	void MyAwake()
	{
		// orthographicSize is half the camera's vertical view height, so the popup starts that far
		// above the world origin.
		go_missionPopup.transform.position = Vector3.up * uiCamera.orthographicSize; 
	}
	
	void Start()
	{
		MissionSystem.didCompleteMission +=	MissionComplete;
	}
	
	void OnDestroy()
	{
		// The event is static and outlives this object, so removing the handler keeps it from
		// calling into a destroyed component.
		MissionSystem.didCompleteMission -=	MissionComplete;
	}
	
	public enum DisplayType{Crash, DelayedCrash, Overlay, GameOver}
	/// <summary>
	/// DisplayType.GameOver has no case and changes nothing. Crash toggles only the traffic-lights
	/// button, DelayedCrash the continue group, and Overlay the score background and the pause
	/// button.
	/// </summary>
	public void EnableAssets(DisplayType type, bool state)
	{
		switch(type)
		{
		case DisplayType.Crash:
			btn_trafficLights.gameObject.active = state;
			break;
		case DisplayType.DelayedCrash:
			go_crash_continue.SetActiveRecursively(state);
			break;
		case DisplayType.Overlay:
			go_scoreBackground.SetActiveRecursively(state);
			go_pause.SetActiveRecursively(state);
			// After game over, the traffic-lights button keeps its current state whenever the
			// overlay changes.
			if(!GameManager.Instance.GameOver) btn_trafficLights.gameObject.active = state;
			break;
		}
	}
	
	void MissionComplete(int missionIndex)
	{
		go_missionPopup.GetComponent<MissionPopup>().BringIn(missionIndex);
	}
	
	public void Flash()
	{
		StartCoroutine(FlashUp(0));
		EnableAssets(DisplayType.Overlay, false);
	}
	
	private IEnumerator FlashUp(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// Alpha rises by 0.1 per step with a 0.005 s wait, so from 0 it reaches 1 in about ten
		// steps; only alpha changes, and the color is forced to white.
		if(ps_whiteFlash.color.a < 1)
		{
			ps_whiteFlash.SetColor(new Color(1f,1f,1f,ps_whiteFlash.color.a + .1f));
			StartCoroutine(FlashUp(.005f));
		}
		else
		{
			StartCoroutine(FlashDown(0));
			EnableAssets(DisplayType.Overlay, false);
		}
	}
	
	private IEnumerator FlashDown(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if(ps_whiteFlash.color.a > 0)
		{
			// Alpha falls by 0.025 per step with 0.05 s waits, about 40 steps or 2 s from 1 to 0;
			// the chain stops once alpha is 0 or less.
			ps_whiteFlash.SetColor(new Color(1f,1f,1f,ps_whiteFlash.color.a - .025f));
			StartCoroutine(FlashDown(.05f));
		}
	}
	
	public static UIController_Game Instance
	{
	    get
	    {
			if (_instance == null) 
			{
				lock (_lock) 
				{
					GameObject controller = new GameObject();
					controller.AddComponent("UIController_Game");
					_instance = controller.GetComponent<UIController_Game>();
					controller.name = _instance.GetType().ToString();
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
			if(_instance == null) _instance = GetComponent<UIController_Game>();		
		}
		MyAwake();
	}
}

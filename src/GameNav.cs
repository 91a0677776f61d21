/*
 * Central in-game navigation for the pause, game-over, loading and tip panels and for level retry,
 * driven through a UIPanelManager on the same object. Pausing freezes time with Time.timeScale and
 * mutes AudioListener; dismissing restores both, taking the volume from the "Sound" preference.
 * Game over also hides the overlay, reports stats, and advances a bomb-offer counter kept in
 * PlayerPrefs. That counter moves ShopItemHandler's offer state from None to Waiting to Show.
 * Awake keeps one instance per scene and runs MyAwake only for the surviving one.
 */
using UnityEngine;

public sealed class GameNav : MonoBehaviour
{
	private static volatile GameNav _instance;
	private static object _lock = new object();
	
	[SerializeField] private UIPanelBase pausePanel;
	[SerializeField] private UIPanelBase gameoverPanel;
	[SerializeField] private UIPanelBase loadingPanel;
	[SerializeField] private UIPanelBase tipPanel;
	[SerializeField] private PackedSprite gameOverTitle;
	
	private bool paused = false;
	
	private UIPanelManager pm;
	
	private GameNav(){}
	
	private bool tipActive = false;
	
	/// <summary>
	/// Counts bomb-less games ended since the last bomb offer; it is persisted under
	/// "GamesSinceBombOffer".
	/// </summary>
	private int sinceLastBombOffer;
	private int maxSinceLastBombOffer = 5;
	
	public bool IsPaused
	{
		get { return paused; }
	}

	public UIPanelBase LoadingPanel
	{
		get { return loadingPanel; }
	}
	
	void MyAwake()
	{
		pm = GetComponent<UIPanelManager>();
		sinceLastBombOffer = PlayerPrefs.GetInt("GamesSinceBombOffer");
	}

	// Use this for initialization
	void Start () 
	{
		// A "Sound" value of 0 gives volume 1 and a value of 1 gives volume 0; a missing key reads
		// as 0, so sound starts on.
		AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);
	}
	
	public void DismissNotification()
	{
		pm.DismissImmediate();
	}
	
	public void BringInPause()
	{
		paused = true;
		
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);
		
		pm.BringInImmediate(pausePanel);
		
		Time.timeScale = 0;
		
		AudioListener.volume = 0;
	}
	
	public void DismissPause()
	{
		paused = false;
		
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, true);
		
		pm.DismissImmediate();
		
		Time.timeScale = 1;
		
		AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);
	}
	
	public void BringInGameOver()
	{
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);
		
		TextManager.Instance.ShowText(false, true, string.Empty);
		
		NPFlurryManager.Instance.ReportStats();
		
		if(!PurchaseManager.Instance.PurchaseMade)
		{
			if(PowerupManager.Instance.GetUses() <= 0)
			{
				// Example: from 5, a bomb-less game over makes 6, which exceeds 5 and turns None
				// into Waiting. The next makes 7 and turns Waiting into Show, resetting the
				// counter to 0. While the state is Show the counter keeps rising with no change
				// until PlayGame sets the state back to None.
				sinceLastBombOffer++;
				if(sinceLastBombOffer > maxSinceLastBombOffer)
				{
					if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.None)
						ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.Waiting;
					else if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Waiting)
					{
						ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.Show;
						sinceLastBombOffer = 0;
					}
				}
				
				PlayerPrefs.SetInt("GamesSinceBombOffer", sinceLastBombOffer);
			}
			else
			{
				// With bombs left the counter jumps to the limit, so the first later bomb-less
				// game over already exceeds it; this branch does not write PlayerPrefs.
				sinceLastBombOffer = maxSinceLastBombOffer;
			}
		}
		
		pm.BringInImmediate(gameoverPanel);
		
		// Title animation 1 is used for a traffic-jam ending and animation 0 otherwise.
		if(GameManager.Instance.TrafficJam)
			gameOverTitle.PlayAnim(1);
		else
			gameOverTitle.PlayAnim(0);
	}
	
	public void BringInLoading()
	{
		loadingPanel.BringIn();
		loadingPanel.GetComponentInChildren<AnimatedLoadingBar>().PlayAnim();
	}
	
	public void BringInTip()
	{
		tipActive = true;
		tipPanel.BringIn();
	}
	
	public void DismissTip()
	{
		// The flag makes Dismiss run at most once per BringInTip.
		if(tipActive)
		{
			tipActive = false;
			tipPanel.Dismiss();
		}
	}
	
	public void Retry()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public static GameNav Instance
	{
	    get
	    {
			if (_instance == null) 
			{
				lock (_lock) 
				{
					GameObject navGO = new GameObject();
					navGO.AddComponent("GameNav");
					_instance = navGO.GetComponent<GameNav>();
					navGO.name = _instance.GetType().ToString();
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
			if(_instance == null) _instance = GetComponent<GameNav>();		
		}
		// Runs after the duplicate check, so only the kept instance reads its components and
		// prefs.
		MyAwake();
	}
}

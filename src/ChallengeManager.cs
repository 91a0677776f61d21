using UnityEngine;

/// <summary>
/// Scene-persistent singleton for records and leaderboards. The best score and best damage are kept
/// in PlayerPrefs; NewBestScore and NewBestDamage tell whether the last reported round beat them.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
	private const string PREF_BEST_SCORE = "BestScore";
	private const string PREF_BEST_DAMAGE = "BestDamage";
	
	private const string BOARD_SCORE = "HiScore";
	private const string BOARD_DAMAGE = "HiDamage";
	
	//instancing
	private static volatile ChallengeManager _instance;
	private static object _lock = new object();
	
	private ChallengeManager() {}
	
	private bool newBestScore = false;
	private bool newBestDamage = false;
	
	#region Interface
	/// <summary>
	/// Lazily creates a host GameObject on first access, so callers never get null even if no
	/// ChallengeManager was placed in the scene.
	/// </summary>
	public static ChallengeManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject go = new GameObject();
					go.AddComponent("ChallengeManager");
					_instance = go.GetComponent<ChallengeManager>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// The flags of the last round must survive the trip back to the menu (PopupEvaluation reads
	/// them there), so the manager is kept across scene loads.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}else if(_instance == null){
			_instance = GetComponent<ChallengeManager>();
		}
	}
	
	/// <summary>
	/// True when the last reported round scored more than the best before it.
	/// </summary>
	public bool NewBestScore
	{
		get { return newBestScore; }
	}
	
	/// <summary>
	/// True when the last reported round did more damage than the best before it.
	/// </summary>
	public bool NewBestDamage
	{
		get { return newBestDamage; }
	}
	
	public int BestScore
	{
		get { return PlayerPrefs.GetInt(PREF_BEST_SCORE); }
	}
	
	public int BestDamage
	{
		get { return PlayerPrefs.GetInt(PREF_BEST_DAMAGE); }
	}
	
	#endregion
	
	/// <summary>
	/// Called once per round at game over. A record must be beaten, not equalled; a new record is
	/// saved at once. Both results go to the leaderboards, which keep the best themselves.
	/// </summary>
	public void ReportRound(int score, int damage)
	{
		newBestScore = score > BestScore;
		newBestDamage = damage > BestDamage;
		
		if(newBestScore)
		{
			PlayerPrefs.SetInt(PREF_BEST_SCORE, score);
		}
		
		if(newBestDamage)
		{
			PlayerPrefs.SetInt(PREF_BEST_DAMAGE, damage);
		}
		
		if(newBestScore || newBestDamage)
		{
			PlayerPrefs.Save();
		}
		
		Leaderboards.reportScore(BOARD_SCORE, score);
		Leaderboards.reportScore(BOARD_DAMAGE, damage);
	}
	
	public void OpenLeaderboards()
	{
		Leaderboards.show();
	}
}

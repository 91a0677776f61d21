using UnityEngine;
using System;

/// <summary>
/// Scene-persistent singleton for Facebook and Twitter: composes the posts from CopyScript and
/// hands them to the services, and opens the pages to like and follow.
/// </summary>
public class SocialNetworkingManager : MonoBehaviour
{
	public enum SocialType
	{
		Facebook,
		Twitter
	}
	
	public enum PostType
	{
		Menu,
		Mission,
		Hiscore
	}
	
	//instancing
	private static volatile SocialNetworkingManager _instance;
	private static object _lock = new object();
	
	private SocialNetworkingManager() {}
	
	/// <summary>
	/// Set while the player is away on the Facebook page; the like is counted on return.
	/// </summary>
	private bool awaitingLike = false;
	
	/// <summary>
	/// Raised when the like state has been refreshed after a visit to the Facebook page.
	/// </summary>
	public event Action userLikedDallaVoOnFacebookDidRefresh;
	
	#region Interface
	/// <summary>
	/// Lazily creates a host GameObject on first access, so callers never get null even if no
	/// SocialNetworkingManager was placed in the scene.
	/// </summary>
	public static SocialNetworkingManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject go = new GameObject();
					go.AddComponent("SocialNetworkingManager");
					_instance = go.GetComponent<SocialNetworkingManager>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}else if(_instance == null){
			_instance = GetComponent<SocialNetworkingManager>();
		}
	}
	
	/// <summary>
	/// The mission slot (0-2) a mission post is about: the first completed active mission, or slot
	/// 0 when none is complete.
	/// </summary>
	public int PostingMissionIndex
	{
		get
		{
			for(int i = 0; i < 3; i++)
			{
				if(MissionSystem.GetMissionComplete(i))
				{
					return i;
				}
			}
			return 0;
		}
	}
	
	/// <summary>
	/// The like is remembered in the "LikedOnFacebook" pref that AppController reads at start.
	/// </summary>
	public bool UserLikedDallaVo
	{
		get { return AppController.Instance.HasLiked; }
	}
	#endregion
	
	/// <summary>
	/// Hiscore posts follow the hi-score popup: the score when it is a new best, otherwise the
	/// damage.
	/// </summary>
	public void Post(SocialType type, PostType postType)
	{
		if(type == SocialType.Facebook)
		{
			FacebookAndroid.post(ComposeFacebook(postType));
		}else{
			TwitterAndroid.post(ComposeTwitter(postType));
		}
	}
	
	private string ComposeFacebook(PostType postType)
	{
		CopyScript.ShareFacebook copy = CopyScript.Instance.GetFacebook;
		string title;
		string body;
		
		switch(postType)
		{
		case PostType.Mission:
			title = string.Format(copy.missionTitle, MissionSystem.GetMissionName(PostingMissionIndex));
			body = copy.androidMissionStatus;
			break;
		case PostType.Hiscore:
			if(ChallengeManager.Instance.NewBestScore)
			{
				title = string.Format(copy.hiScoreTitle, ChallengeManager.Instance.BestScore.ToString("N0"));
				body = copy.androidHiScoreBody;
			}else{
				title = string.Format(copy.hiDamageTitle, ChallengeManager.Instance.BestDamage.ToString("N0"));
				body = copy.androidHiDamageBody;
			}
			break;
		default:
			title = copy.androidMenuTitle;
			body = copy.androidMenuBody;
			break;
		}
		
		return title + "\n" + body + "\n" + copy.androidGameLink;
	}
	
	private string ComposeTwitter(PostType postType)
	{
		CopyScript.ShareTwitter copy = CopyScript.Instance.GetTwitter;
		
		switch(postType)
		{
		case PostType.Mission:
			// The same text the Twitter popup shows before the player confirms.
			return string.Format(copy.androidMissionStatus, MissionSystem.GetMissionDescription(PostingMissionIndex));
		case PostType.Hiscore:
			if(ChallengeManager.Instance.NewBestScore)
			{
				return string.Format(copy.androidHiScoreStatus, ChallengeManager.Instance.BestScore.ToString("N0"));
			}
			return string.Format(copy.androidHiDamageStatus, ChallengeManager.Instance.BestDamage.ToString("N0"));
		default:
			return copy.androidMenuStatus;
		}
	}
	
	/// <summary>
	/// Opens the Facebook page. True means the app is leaving for it; the like is counted when the
	/// app resumes.
	/// </summary>
	public bool FacebookLike()
	{
		awaitingLike = true;
		Application.OpenURL(CopyScript.Instance.GetFacebook.URL);
		return true;
	}
	
	/// <summary>
	/// Opens the Twitter page. True means the app is leaving for it.
	/// </summary>
	public bool TwitterFollow()
	{
		Application.OpenURL(CopyScript.Instance.GetTwitter.URL);
		return true;
	}
	
	/// <summary>
	/// Back from the Facebook page: the like is recorded and listeners are told.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!pause && awaitingLike)
		{
			awaitingLike = false;
			AppController.Instance.HasLiked = true;
			PlayerPrefs.SetInt("LikedOnFacebook", 1);
			
			if(userLikedDallaVoOnFacebookDidRefresh != null)
			{
				userLikedDallaVoOnFacebookDidRefresh();
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// One mission slot (0-2) on a panel: the menu's missions panel and the game-over panel. It fills
/// itself each time it is shown; on the game-over panel GameOverLogic marks a completed mission.
/// </summary>
public class MissionHandler : MonoBehaviour
{
	public int missionIndex;
	
	[SerializeField] private SpriteText txt_name;
	[SerializeField] private SpriteText txt_description;
	[SerializeField] private SpriteText txt_progress;
	[SerializeField] private SpriteText txt_credits;
	[SerializeField] private PackedSprite ps_icon;
	[SerializeField] private GameObject go_complete;
	[SerializeField] private AudioSource AS_complete;
	
	private string missionName = string.Empty;
	private bool complete = false;
	private bool marked = false;
	
	void Start()
	{
		Refresh();
	}
	
	void OnEnable()
	{
		Refresh();
	}
	
	/// <summary>
	/// Called once the game-over stamps have landed: shows this round's progress and marks the
	/// mission if it is complete.
	/// </summary>
	public void GameOverLogic()
	{
		Refresh();
		
		if(complete)
		{
			marked = true;
			
			if(go_complete != null)
				go_complete.SetActiveRecursively(true);
			if(AS_complete != null)
				AS_complete.Play();
		}
	}
	
	public void Refresh()
	{
		string description = string.Empty;
		string progress = string.Empty;
		
		if(!MissionSystem.GetMissionActive(missionIndex))
		{
			// Every mission done: the slot stays empty.
			missionName = string.Empty;
			complete = false;
		}
		else
		{
			missionName = MissionSystem.GetMissionName(missionIndex);
			description = MissionSystem.GetMissionDescription(missionIndex);
			complete = MissionSystem.GetMissionComplete(missionIndex);
			
			if(complete)
				progress = "COMPLETE";
			else if(IsCounted())
				progress = MissionSystem.GetMissionProgress(missionIndex).ToString("N0") + " / " + MissionSystem.GetMissionParam1(missionIndex).ToString("N0");
		}
		
		if(txt_name != null)
			txt_name.Text = missionName;
		if(txt_description != null)
			txt_description.Text = description;
		if(txt_progress != null)
			txt_progress.Text = progress;
		if(txt_credits != null)
			txt_credits.Text = MissionSystem.GetMissionActive(missionIndex) ? MissionSystem.GetMissionCoins(missionIndex).ToString("N0") : string.Empty;
		if(ps_icon != null && MissionSystem.GetMissionImageID(missionIndex) >= 0)
			ps_icon.PlayAnim(MissionSystem.GetMissionImageID(missionIndex));
		// The mark only shows once GameOverLogic has set it.
		if(go_complete != null && !marked)
			go_complete.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only SINGLE and GLOBAL missions count up (MissionSystem reports progress for those alone).
	/// </summary>
	private bool IsCounted()
	{
		string gid = MissionSystem.GetMissionGID(missionIndex);
		
		foreach(Mission mission in MissionData.Data)
		{
			if(mission.GID == gid && mission.Name == missionName)
				return mission.Type == "SINGLE" || mission.Type == "GLOBAL";
		}
		
		return false;
	}
}

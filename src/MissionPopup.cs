using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game "mission complete" banner. It waits at the top edge of the UI (UIController_Game
/// puts it there), drops in with the completed mission's name and description, and goes back.
/// Each slot is announced once per round; completions that arrive together queue up.
/// </summary>
public class MissionPopup : MonoBehaviour
{
	[SerializeField] private SpriteText txt_title;
	[SerializeField] private SpriteText txt_name;
	[SerializeField] private SpriteText txt_description;
	[SerializeField] private PackedSprite ps_icon;
	[SerializeField] private AudioSource AS_complete;
	
	/// <summary>
	/// How far the banner drops into view.
	/// </summary>
	public float dropDistance = 80f;
	
	/// <summary>
	/// Seconds for the drop and for the return.
	/// </summary>
	public float slideTime = 0.3f;
	
	/// <summary>
	/// Seconds the banner stays in view.
	/// </summary>
	public float showTime = 2.5f;
	
	private bool[] announced = new bool[3];
	private Queue<int> waiting = new Queue<int>();
	private bool running = false;
	
	/// <summary>
	/// Announces the completed mission in this slot (0-2).
	/// </summary>
	public void BringIn(int missionIndex)
	{
		if(missionIndex < 0 || missionIndex >= announced.Length || announced[missionIndex])
			return;
		
		announced[missionIndex] = true;
		waiting.Enqueue(missionIndex);
		
		if(!running)
			StartCoroutine(ShowWaiting());
	}
	
	private IEnumerator ShowWaiting()
	{
		running = true;
		
		Vector3 restPosition = transform.position;
		
		while(waiting.Count > 0)
		{
			int index = waiting.Dequeue();
			
			if(txt_title != null)
				txt_title.Text = "MISSION COMPLETE!";
			if(txt_name != null)
				txt_name.Text = MissionSystem.GetMissionName(index);
			if(txt_description != null)
				txt_description.Text = MissionSystem.GetMissionDescription(index);
			if(ps_icon != null && MissionSystem.GetMissionImageID(index) >= 0)
				ps_icon.PlayAnim(MissionSystem.GetMissionImageID(index));
			if(AS_complete != null)
				AS_complete.Play();
			
			Vector3 shownPosition = restPosition + Vector3.down * dropDistance;
			
			for(float t = 0f; t < 1f; )
			{
				t = NextStep(t);
				transform.position = Vector3.Lerp(restPosition, shownPosition, t);
				yield return null;
			}
			
			yield return new WaitForSeconds(showTime);
			
			for(float t = 0f; t < 1f; )
			{
				t = NextStep(t);
				transform.position = Vector3.Lerp(shownPosition, restPosition, t);
				yield return null;
			}
		}
		
		running = false;
	}
	
	private float NextStep(float t)
	{
		if(slideTime <= 0)
			return 1f;
		
		return Mathf.Clamp01(t + Time.deltaTime / slideTime);
	}
}

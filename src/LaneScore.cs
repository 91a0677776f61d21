using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the points the last vehicle through a player lane scored, for a moment. Listed in
/// UIController_Game's laneScores; laneIndex names the lane it belongs to.
/// </summary>
public class LaneScore : MonoBehaviour
{
	public int laneIndex;
	
	[SerializeField] private SpriteText txt_points;
	
	/// <summary>
	/// Seconds the points stay on show.
	/// </summary>
	public float showTime = 1.5f;
	
	private int shown = 0;
	
	void Start()
	{
		SetText(string.Empty);
	}
	
	/// <summary>
	/// Skipped points (a vehicle that never waited) are already doubled and are marked "2X".
	/// </summary>
	public void Show(int points, bool skipped)
	{
		SetText((skipped ? "2X " : "") + "+" + points.ToString("N0"));
		
		shown++;
		StartCoroutine(Hide(shown, showTime));
	}
	
	private IEnumerator Hide(int showing, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// A newer score keeps the text up for its own full time.
		if(showing == shown)
			SetText(string.Empty);
	}
	
	private void SetText(string text)
	{
		if(txt_points != null)
			txt_points.Text = text;
	}
}

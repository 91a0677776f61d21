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
	
	private int lastPoints = 0;
	private bool lastSkipped = false;
	private string currentText = string.Empty;
	private int shown = 0;
	
	public int LastPoints
	{
		get { return lastPoints; }
	}
	
	public bool LastSkipped
	{
		get { return lastSkipped; }
	}
	
	/// <summary>
	/// The text on show, or empty.
	/// </summary>
	public string CurrentText
	{
		get { return currentText; }
	}
	
	void Start()
	{
		SetText(string.Empty);
	}
	
	/// <summary>
	/// Skipped points (a vehicle that never waited) are already doubled and are marked "2X".
	/// </summary>
	public void Show(int points, bool skipped)
	{
		lastPoints = points;
		lastSkipped = skipped;
		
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
		currentText = text;
		
		if(txt_points != null)
			txt_points.Text = text;
	}
}

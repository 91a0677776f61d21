/*
 * Holds rank, alias and score SpriteText references for one displayed score entry.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour {
	
	public SpriteText rank;
	public SpriteText alias;
	public SpriteText score;
			
}

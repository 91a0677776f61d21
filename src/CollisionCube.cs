/*
 * Records the tag of whichever trigger collider it last entered or stayed in.
 */
using UnityEngine;

public class CollisionCube : MonoBehaviour {
	public string currentlyIn;
	
	void OnTriggerEnter(Collider other)
	{
		currentlyIn = other.gameObject.tag;
	}
	
	void OnTriggerStay(Collider other)
	{
		currentlyIn = other.gameObject.tag;
	}
}

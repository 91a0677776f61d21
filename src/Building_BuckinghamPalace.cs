/*
 * When a Vehicle-tagged object collides, plays the palace's explosions once. Each particle zone's
 * children are switched on in turn, from the last zone to the first, 0.25 seconds apart, each with
 * an explosion sound and a camera shake.
 */
using UnityEngine;
using System.Collections;
using DallaVo;
using System.Collections.Generic;

/* Buildings
 * - Buckingham Palace
 */

public class Building_BuckinghamPalace : MonoBehaviour {
	
	private bool hit;

	[SerializeField]
	private List<GameObject> particleZones = new List<GameObject>();
	
	void Awake()
	{
		// Only the children are hidden; the zone objects themselves stay active.
		for(int i=0; i< particleZones.Count; i++)
		{
			foreach (Transform child in particleZones[i].transform) 
			{
				child.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Vehicle")
		{
			Logic();
		}		
	}
	
	private void Logic()
	{
		if(!hit)
		{
            hit = true;

			CameraManager.Instance.PalaceSetOff();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_BUCKINGHAM", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			StartCoroutine(TimedExplosion(0));
		}
	}
	
	IEnumerator TimedExplosion(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);

		// Taking the last zone lets RemoveAt drop it without shifting the indices of the remaining
		// zones.
		int zoneIndex = particleZones.Count-1;
		
		foreach (Transform child in particleZones[zoneIndex].transform) 
		{
			child.gameObject.SetActiveRecursively(true);
		}
		
		particleZones.RemoveAt(zoneIndex);
		GameManager.Instance.PlaySound(SOUND.EXPLOSION);
		CameraManager.Instance.Shake(1f);
		
		if(particleZones.Count > 0)
		{
			StartCoroutine(TimedExplosion(0.25f));
		}
	}	
}

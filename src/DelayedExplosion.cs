/*
 * On the first collision or trigger contact, runs a staged, randomly timed sequence on this
 * object: smoke, then flames, then a camera shake and a full explosion. The explosion is handed to
 * a RandomExplosion component added at the end, called with zero delay and a 100 percent chance,
 * so it always fires. Gas stations also record mission progress and ask RandomExplosion to destroy
 * the nearest vehicle. With the default ranges the blast lands between 1.5 and 3 seconds after
 * contact.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayedExplosion : MonoBehaviour {
	
	public enum ExplosionType
	{
		Large,
		Small,
	};
	
	public float minSmokeTime = 0.0f;
	public float maxSmokeTime = 0.5f;
	
	public float minFireTime = 0.5f;
	public float maxFireTime = 1.0f;
	
	public float minExplosionTime = 1.0f;
	public float maxExplosionTime = 1.5f;
	
	public int force = 800;
	public int radius = 200;


	
	private CameraShake cameraShake;
	
	/// <summary>
	/// Latch set by either contact handler so that later contacts never start a second sequence.
	/// </summary>
	private bool hit = false;
	
	public ExplosionType explosionType;
	public bool gasStation;

void OnCollisionEnter (Collision other)
{
			if(!hit)
			{
				hit = true;
				StartCoroutine(Effects());
			}
	
}

void OnTriggerEnter(Collider other)
{
			if(!hit)
			{
				hit = true;
				StartCoroutine(Effects());
			}
}
	
	IEnumerator Effects ()
	{
		float smokeTime = Random.Range(minSmokeTime, maxSmokeTime);
		
		yield return new WaitForSeconds(smokeTime);
		
		SpecialEffectsManager.Instance.AddSmoke(gameObject); 
		
		float fireTime = Random.Range(minFireTime, maxFireTime);
		
		// Gas-station bookkeeping runs once, right after the smoke appears and before the fire
		// delay.
		if(gasStation)
		{
			CameraManager.Instance.PetrolSetOff();
			MissionController.Instance.BuildingsHit ++;
			MissionSystem.IncrementProgression("HIT_PETROLSTATION", 1f);
		}
		
		yield return new WaitForSeconds(fireTime);
		
		SpecialEffectsManager.Instance.AddFlames(gameObject);
		
		float explosionTime = Random.Range(minExplosionTime, maxExplosionTime);
		
		yield return new WaitForSeconds(explosionTime);
	
		CameraManager.Instance.Shake(1f);
		
		RandomExplosion explosion = gameObject.AddComponent<RandomExplosion>();
		
		// Only gas stations set this. It makes RandomExplosion destroy the closest vehicle within
		// its destruction radius.
		bool destroyNearest = gasStation ? true : false;
		
		switch(explosionType)
		{
		case ExplosionType.Small:
			// The arguments 0, 0 and 100 give no delay and a roll of 0 to 100 that always passes.
			// The false argument keeps this blast out of matrix mode.
			explosion.Detonate(RandomExplosion.ExplosionType.Small, transform.position, 0, 0, 100, force, radius, false, destroyNearest);
			break;
		case ExplosionType.Large:
			explosion.Detonate(RandomExplosion.ExplosionType.Large, transform.position, 0, 0, 100, force, radius, false, destroyNearest);
			break;
		}
	}
}

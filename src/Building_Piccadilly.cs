/*
 * Runs the four Piccadilly ad panels. Each panel has its own hit handler, which acts once: it
 * counts the hit for missions, removes the panel's UV scroller, starts its Flicker and switches on
 * that panel's sparks. The left handler also sets off the camera and frees its swinging sign.
 * Update plays a random spark sound while any spark system is alive and the game-over screen is
 * not showing. WaitToPlay then blocks further sounds for sparkSoundDelay seconds.
 */
using UnityEngine;
using System.Collections;
using DallaVo;
using System.Collections.Generic;

public class Building_Piccadilly : MonoBehaviour {
	
	public GameObject topAd;
	public GameObject leftAd;
	public GameObject rightAd;
	public GameObject bottomAd;
	
	private bool hitTop, hitLeft, hitRight, hitBottom;
	
	[SerializeField]
	private List<GameObject> topSparks, leftSparks, rightSparks, bottomSparks;
	private ParticleSystem[] allSparks;
	private int sparkIndex;
	[SerializeField]
	private AudioSource[] AS_sparks;
	[SerializeField]
	private AudioSource AS_swing;
	[SerializeField]
	private float sparkSoundDelay = 5f;
	private bool playSpark = true;
	
	void Awake()
	{
		// allSparks gathers the ParticleSystems of all four lists in top, left, right, bottom
		// order, so Update can check them in one loop.
		int sparkCount = topSparks.Count + leftSparks.Count + rightSparks.Count + bottomSparks.Count;
		int i = 0;
		
		allSparks = new ParticleSystem[sparkCount];
		foreach(GameObject spark in topSparks)
		{
			// Sparks start inactive, and the hit handlers activate them.
			spark.active = false;
			allSparks[i++] = spark.GetComponent<ParticleSystem>();
		}
		foreach(GameObject spark in leftSparks)
		{
			spark.active = false;
			allSparks[i++] = spark.GetComponent<ParticleSystem>();
		}
		foreach(GameObject spark in rightSparks)
		{
			spark.active = false;
			allSparks[i++] = spark.GetComponent<ParticleSystem>();
		}
		foreach(GameObject spark in bottomSparks)
		{
			spark.active = false;
			allSparks[i++] = spark.GetComponent<ParticleSystem>();
		}
	}
	
	private void LogicTop()
	{
		if(!hitTop)
		{
			hitTop = true;
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_PICCADILY", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			Destroy(topAd.GetComponent<UVScroller>());
			topAd.GetComponent<Flicker>().StartFlicker(Flicker.Direction.Darker);
			
			foreach(GameObject spark in topSparks)
			{	
				spark.active = true;
			}
			
		}
	}
	
	private void LogicLeft()
	{
		if(!hitLeft)
		{
			hitLeft = true;
			
			CameraManager.Instance.PicadillySetOff();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_PICCADILY", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			Destroy(leftAd.GetComponent<UVScroller>());
			leftAd.GetComponent<Flicker>().StartFlicker(Flicker.Direction.Darker);
			
			//Free hanging swinging sign
			if(leftAd.GetComponent<Rigidbody>().isKinematic)
			{
				// The sign is released and its swing sound played only if it is still kinematic.
				leftAd.GetComponent<Rigidbody>().isKinematic = false;
				AS_swing.Play();
			}

			foreach(GameObject spark in leftSparks)
			{
				spark.active = true;
			}
		}
	}
	
	private void LogicRight()
	{
		if(!hitRight)
		{
			hitRight = true;
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_PICCADILY", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			Destroy(rightAd.GetComponent<UVScroller>());
			rightAd.GetComponent<Flicker>().StartFlicker(Flicker.Direction.Darker);
			
			foreach(GameObject spark in rightSparks)
			{
				spark.active = true;
			}
		}
	}
	
	private void LogicBottom()
	{
		if(!hitBottom)
		{
			hitBottom = true;
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_PICCADILY", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			Destroy(bottomAd.GetComponent<UVScroller>());
			bottomAd.GetComponent<Flicker>().StartFlicker(Flicker.Direction.Darker);
			
			foreach(GameObject spark in bottomSparks)
			{
				spark.active = true;
			}
		}
	}
	
	void Update()
	{
		if(playSpark)
		{
			// No spark sound can play before a panel is hit.
			if(hitTop || hitBottom || hitLeft || hitRight)
			{
				//Check if level is playing
				
				if(!GameManager.Instance.GameOverScreen)
				{
					//Play spark sound if a particle effect is playing
					for(int i=0;i<allSparks.Length; i++)
					{
						// The first live system found triggers one sound, and the break limits it
						// to one sound per frame.
						if(allSparks[i].IsAlive())
						{
							int rand = Random.Range(0, AS_sparks.Length);
							AS_sparks[rand].Play();
							StartCoroutine(WaitToPlay());
							break;
						}
					}
				}	
			}	
		}			
	}
	
	IEnumerator WaitToPlay()
	{		
		// StartCoroutine runs this code up to the yield at once, so the gate closes before Update
		// returns and no sound plays for the next sparkSoundDelay seconds.
		playSpark = false;		
		yield return new WaitForSeconds(sparkSoundDelay);		
		playSpark = true;
	}
}

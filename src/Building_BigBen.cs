/*
 * On the first Logic call, sets off the Big Ben camera sequence, counts the hit for missions, may
 * ring the chimes, plays the pigeon effect and fires the two clock rigidbodies 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;
using DallaVo;
using System.Collections.Generic;

public class Building_BigBen : MonoBehaviour {
	
	[SerializeField]
	private UnityEngine.ParticleSystem pigeonSystem; //Pigeon wing effects, triggered on impact
	[SerializeField]
	private float audioPercent = 33f; //Percent of playing hit audio sound
	
	[SerializeField]
	private Rigidbody[] clockRigid;
	
	private bool hit;
	
	
	private AudioSource AS_chimes;
	
	void Awake()
	{
		AS_chimes = GetComponent<AudioSource>();
	}
	public void Logic()
	{
		if(!hit)
		{
			hit = true;
			
			CameraManager.Instance.BigBenSetOff();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_BIGBEN", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			// With the default 33, a roll from 0 to 100 at or below 33 plays the chimes about a
			// third of the time.
			float rand = Random.Range(0f,100f);
			if(rand <= audioPercent)
			{
				AS_chimes.Play();
			}
			
			pigeonSystem.Play();
			
			
			StartCoroutine(Fire());
		}
	}
	
	IEnumerator Fire()
	{
		//Fire the rigidbodies
		clockRigid[0].isKinematic = false;
		// Each piece is pushed 40000 along its own up axis, plus a random sideways push below
		// 20000 either way. The force is applied 3 units above its centre, so the piece also
		// spins.
		clockRigid[0].AddForceAtPosition(clockRigid[0].transform.up * 40000 + Vector3.right * Random.Range(-20000,20000),clockRigid[0].position + Vector3.up * 3);
		
		yield return new WaitForSeconds(0.2f);

		clockRigid[1].isKinematic = false;
		clockRigid[1].AddForceAtPosition(clockRigid[1].transform.up * 40000 + Vector3.right * Random.Range(-20000,20000),clockRigid[1].position + Vector3.up * 3);	
	}
}

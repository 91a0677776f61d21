/*
 * Collapses the scaffolding once when anything outside the Scaffolding layer touches it, so
 * contact with its own layer cannot set it off. It sets off the camera sequence, counts the hit
 * for missions and makes every listed rigidbody dynamic with gravity.
 */
using UnityEngine;
using DallaVo;
using System.Collections.Generic;

public class Building_Scaffolding : MonoBehaviour {

	[SerializeField]
	private List<Rigidbody> rigidbodies = new List<Rigidbody>();
	
	[SerializeField]
	private AudioSource[] asPoleHit;
	
	private bool hit;
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.layer != LayerMask.NameToLayer("Scaffolding"))
			Logic();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer != LayerMask.NameToLayer("Scaffolding"))
			Logic();
	}
	
	private void Logic()
	{
		if(!hit)
		{
			hit = true;
			
			CameraManager.Instance.ScaffoldingSetOff();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_SCAFFOLD", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			foreach(Rigidbody r in rigidbodies)
			{
				r.isKinematic = false;
				r.useGravity = true;
			}
		}
	}
}

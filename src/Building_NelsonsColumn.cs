/*
 * Topples Nelson's Column in two steps. On its first call, Logic starts the camera sequence,
 * counts the hit, plays the crack sound and releases the falling column with a push high up. On
 * its first call, GroundLogic plays the landing crack and the dust. It then removes the column's
 * own collider and rigidbody, gives each child with a collider a rigidbody of mass 500, and blows
 * the pieces apart.
 */
using UnityEngine;
using DallaVo;
using System.Collections.Generic;

public class Building_NelsonsColumn : MonoBehaviour {
	
	[SerializeField]
	private AudioSource AS_firstCrack;
	[SerializeField]
	private AudioSource AS_landCrack;
	
	private bool hit;
	private bool hitGround;
	[SerializeField]
	private Rigidbody fallingColumn;
	[SerializeField]
	private ParticleSystem[] dustSystems;
	[SerializeField]
	private List<GameObject> splitColumnExplosiveObjects = new List<GameObject>();
	
	void Awake()
	{
		// This replaces any AudioSource assigned in the inspector with the one on this object.
		AS_firstCrack = GetComponent<AudioSource>();
	}
	
	public void Logic()
	{
		if(!hit)
		{
			hit = true;
			
			CameraManager.Instance.NelsonsSetOff();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_NELSONCOL", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			AS_firstCrack.Play();
			fallingColumn.isKinematic = false;
			// pushX is an integer from -500 to 499. The force is -pushX and -1000 per unit of mass
			// on x and z, applied 20 units above the column's position so the column tips over.
			float pushX = Random.Range(-500,500);
			float pushZ = 1000;	
			fallingColumn.AddForceAtPosition(new Vector3( fallingColumn.mass * -pushX, 0, fallingColumn.mass * - pushZ), fallingColumn.transform.position + Vector3.up * 20);			
			
			
		}
	}
	
	public void GroundLogic()
	{
		if(!hitGround)
		{
			hitGround = true;
			AS_landCrack.Play();
			
			for(int i=0; i< dustSystems.Length; i++)
			{
				dustSystems[i].Play();
			}

			Destroy(fallingColumn.GetComponent<BoxCollider>());
			Destroy(fallingColumn.GetComponent<Rigidbody>());
			
			List<Rigidbody> explodeRigidbodies = new List<Rigidbody>();
			
			foreach (Transform child in fallingColumn.transform) 
			{
				// Only children with a collider become pieces.
				if(child.GetComponent<Collider>())
				{
					Rigidbody pieceBody = child.gameObject.AddComponent<Rigidbody>();
					pieceBody.mass = 500;
					explodeRigidbodies.Add(pieceBody);
				}
			}
			
			// The i-th piece is blasted from the i-th explosive object's position with a radius of
			// 2; at mass 500 the force is 250000.
			for(int i = 0; i < explodeRigidbodies.Count; i++)
			{
				explodeRigidbodies[i].AddExplosionForce(explodeRigidbodies[i].mass * 500, splitColumnExplosiveObjects[i].transform.position, 2);				
			}
		}		
	}
}

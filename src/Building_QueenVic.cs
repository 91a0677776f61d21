/*
 * Blows up the pub once when anything outside the Scaffolding layer touches it. It plays the hit
 * sound, counts the hit for missions, shows its particles and adds a RandomExplosion that
 * detonates a large explosion at the pub's position.
 */
using UnityEngine;
using DallaVo;
using System.Collections.Generic;

public class Building_QueenVic : MonoBehaviour {
	
	[SerializeField]
	private List<GameObject> particles = new List<GameObject>();
	private bool hit;
	
	private AudioSource AS_hit;
	
	void Awake()
	{
		AS_hit = GetComponent<AudioSource>();
	}
	
	void OnEnable()
	{
		// The particles are hidden again each time this object is enabled.
		foreach(GameObject particle in particles)
		{
			particle.SetActiveRecursively(false);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Contacts from objects on the Scaffolding layer are ignored.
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
			AS_hit.Play();
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_PUB", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			foreach(GameObject particle in particles)
			{
				particle.SetActiveRecursively(true);
			}
			
			
			this.gameObject.AddComponent<RandomExplosion>().Detonate(RandomExplosion.ExplosionType.Large,transform.position,0,0,100,2700,100, false,false);


		}
	}
}

/*
 * Destroys its GameObject once the list is empty. Each frame it removes one system that has
 * finished while emission is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillScript_Particles : MonoBehaviour {
	
	public List<ParticleSystem> particleSystems;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(particleSystems.Count == 0)
		{
			Destroy(gameObject);
		}
		
		for(int i = 0; i < particleSystems.Count; i++)
		{
			if(!particleSystems[i].IsAlive() && particleSystems[i].enableEmission)
			{
				Destroy(particleSystems[i]);
				// Break after Remove because the removal shifts the later indices.
				particleSystems.Remove(particleSystems[i]);
				break;
			}
		}
	}
}

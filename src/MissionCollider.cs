/*
 * Turns eligible contacts with a scenery prop into mission progress. A contact counts only when
 * the other object's tag is listed in tags, and the prop's type then picks the progress key.
 * Kinematic props are released to physics on their first eligible hit, which credits their key
 * once, since later hits find isKinematic false.
 */
using System;
using UnityEngine;

public class MissionCollider : MonoBehaviour 
{
	public enum Type
	{
		Archway,
		ArchwayOver,
		TrafficLights,
		Phonebox,
		Policebox,
		Postbox,
		Signs,
		
		MAX
	}
	
	public Type type = Type.MAX;
	public string[] tags = {"Vehicle"};
	private Rigidbody cachedRigid;
	/// <summary>
	/// Set on the first eligible Archway collision so HIT_ARCHWAY is credited at most once per
	/// collider.
	/// </summary>
	private bool hit = false;

	private void Start()
	{
		cachedRigid = rigidbody;
	}
	
	private bool CheckEligibility(string tag)
	{
		for(int i = 0; i < tags.Length; i++)
		{
			if(tag == tags[i])
			{
				return true;
			}
		}
		
		return false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(CheckEligibility(other.gameObject.tag))
		{
			if(type == Type.ArchwayOver)
			{
				MissionSystem.IncrementProgression("PHYS_ARCHWAY", 1f);
			}
		}
	}
	
	private void OnCollisionEnter(Collision other)
	{
		if(CheckEligibility(other.gameObject.tag))
		{
			switch(type)
			{
				case Type.Archway:
					if(!hit)
					{
						hit = true;
						MissionSystem.IncrementProgression("HIT_ARCHWAY", 1f);
					}
					break;	
				// ArchwayOver credits on every eligible collision and trigger entry, with no
				// once-only guard.
				case Type.ArchwayOver:
					MissionSystem.IncrementProgression("PHYS_ARCHWAY", 1f);
					break;
				case Type.TrafficLights:
					if(cachedRigid.isKinematic)
					{
						cachedRigid.isKinematic = false;
						MissionSystem.IncrementProgression("HIT_LIGHTS", 1f);
					}
					break;
				case Type.Phonebox:
					if(cachedRigid.isKinematic)
					{
						cachedRigid.isKinematic = false;
						MissionSystem.IncrementProgression("HIT_PHONEBOX", 1f);
					}
					break;
				case Type.Policebox:
					if(cachedRigid.isKinematic)
					{
						cachedRigid.isKinematic = false;
						MissionSystem.IncrementProgression("HIT_POLICEBOX", 1f);
					}
					break;
				case Type.Postbox:
					if(cachedRigid.isKinematic)
					{
						cachedRigid.isKinematic = false;
						MissionSystem.IncrementProgression("HIT_POSTBOX", 1f);
					}
					break;
				default:
					break;
			}
		}
	}
}

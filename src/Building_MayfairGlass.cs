/*
 * Smashes the glass building once on any collision or trigger contact. It counts the hit, frees
 * and pushes the sign if it is still held, and plays the sign sound a second later. It also plays
 * the smash sound and swaps in the smashed-glass texture from Resources.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class Building_MayfairGlass : MonoBehaviour {
	
	[SerializeField]
	private Rigidbody signRigid;
	
	[SerializeField]
	private AudioSource AS_smash;
	[SerializeField]
	private AudioSource AS_sign;
	
	private bool hit;

	
	void OnCollisionEnter(Collision other)
	{
		Logic();
	}
	
	void OnTriggerEnter(Collider other)
	{
		Logic();
	}
	
	private void Logic()
	{
		if(!hit)
		{
			hit = true;
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_DEALER", 1);
			MissionController.Instance.BuildingsHit += 1;
			
			// The sign is released only while it is kinematic, so it is pushed at most once.
			if(signRigid.isKinematic)
			{
				signRigid.isKinematic = false;
				signRigid.AddRelativeForce(new Vector3(0,1000, signRigid.transform.forward.z* 15000), ForceMode.Force);
				StartCoroutine(WaitToPlaySign());
			}
			
			AS_smash.Play();
			renderer.material.mainTexture = (Texture)Resources.Load("Levels/AlternateTextures/SmashGlass");			
		}
	}
	
	IEnumerator WaitToPlaySign()
	{
		yield return new WaitForSeconds(1);
		AS_sign.Play();
	}
}

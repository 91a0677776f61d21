/*
 * Collapses the Battersea chimneys after a hit arrives through Logic. The first call plays a
 * pressure sound and starts a build-up, during which Update shakes the Battersea camera harder
 * until buildUpTime ends. BlowChimneys then releases the chimneys one by one in random order, each
 * with its matching particle zone. FixedUpdate adds a downward push to each released chimney until
 * HitTheDeck reports enough landings. chimneys and particleZones are paired by index, so they must
 * have the same length.
 */
using UnityEngine;
using System.Collections;
using DallaVo;
using System.Collections.Generic;

public class Building_Battersea : MonoBehaviour {
	
	[SerializeField]
	private List<Rigidbody> chimneys = new List<Rigidbody>();
	[SerializeField]
	private List<GameObject> particleZones = new List<GameObject>();
	// Chimneys already blown, which FixedUpdate pushes down as they fall.
	private List<Rigidbody> blownChimneys = new List<Rigidbody>();
	[SerializeField]
	private float buildUpTime = 2.5f;
	
	private bool hit;
	private bool buildUp;
	private bool allChimneysDown;
	private int downedChimneyCount;
	private float currentBuildTime;
	

	[SerializeField]
	private AudioSource AS_pressure;
	[SerializeField]
	private AudioSource AS_chimney;
	[SerializeField]
	private AudioSource AS_land;



	bool animate;
	
	void Awake()
	{

		
		//Set all particle zones to false
		foreach(GameObject zone in particleZones)
		{
			// Zones stay hidden until their chimney is blown.
			zone.SetActiveRecursively(false);
		}
	}
	
	public void Logic()
	{
		if(!hit)
		{
			hit = buildUp = true;
			
			AS_pressure.Play();

			// A float between 0 and 4 exceeds 3 about one time in four; only then does the camera
			// sequence run and the screen flash after the build-up.
			if(Random.Range(0f,4f) > 3f)
			{
				animate = true;
				CameraManager.Instance.BatterseaSetOff();
			}
			
			//Mission Controller
			MissionSystem.IncrementProgression("HIT_BATTERSEA", 1);
			MissionController.Instance.BuildingsHit += 1;			
		}
	}
	
	void Update()
	{
		if(buildUp)
		{
			//Camera shake for the building warning
			if(CameraManager.Instance.currentCameraId == (int)CameraController.CameraId.CamBattersea)
			{
				// Shake strength grows linearly from 0 to 3; with the default 2.5 s, it is 1.5 at
				// 1.25 s.
				CameraManager.Instance.Shake(currentBuildTime/buildUpTime * 3);
			}
			currentBuildTime += Time.deltaTime;
			
			//Build up is complete
			if(currentBuildTime >= buildUpTime)
			{
				buildUp = false;
				
				if(animate)
					UIController_Game.Instance.Flash();
				
				StartCoroutine(BlowChimneys(0.3f));
			}
		}	
	}
	
	void FixedUpdate() 
	{		
		if(hit && !allChimneysDown)
		{
			for(int i=0; i< blownChimneys.Count; i++)
			{
				blownChimneys[i].AddForce(Vector3.down * 3);
			}
		}//	End hit
	}
	
	public void HitTheDeck()
	{
		// The first four calls each count a landing and play its sound; the fifth sets
		// allChimneysDown, which stops the push in FixedUpdate.
		if(downedChimneyCount >= 4)
		{
			allChimneysDown = true;
		}
		else
		{
			downedChimneyCount += 1;
			AS_land.Play();
		}
	}
	
	IEnumerator BlowChimneys(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		
		// With four chimneys assigned, this is true only on the first blow, because each blow
		// removes one chimney.
		if(chimneys.Count == 4)
			CameraManager.Instance.RapidReturn();
		
		int index = Random.Range(0, chimneys.Count);		
		particleZones[index].SetActiveRecursively(true);
		
		AS_chimney.Play();
		
		chimneys[index].isKinematic = false;
		// Negating the normalized position aims the chimney toward the world origin. The vertical
		// part is made positive and multiplied by 3.5 so the chimney is thrown upward, with a
		// force of 1000 per unit of mass.
		Vector3 direction = -Vector3.Normalize(chimneys[index].transform.position);
		direction.y = Mathf.Abs(direction.y) * 3.5f;
		chimneys[index].AddForceAtPosition(direction * chimneys[index].mass * 1000, chimneys[index].gameObject.transform.position + direction);
		
		blownChimneys.Add(chimneys[index]);
		// Removing the same index from both lists keeps the remaining chimneys paired with their
		// zones.
		particleZones.RemoveAt(index);
		chimneys.RemoveAt(index);
		
		if(chimneys.Count > 0)
		{
			StartCoroutine(BlowChimneys(Random.Range(0.1f, 0.5f)));
		}
	}
}

/*
 * Drives the London Eye through the Connected, Hit, Rolling and None states. While Connected, the
 * default, Update turns the wheel and keeps the pods level. Logic switches to Hit once and sets
 * off the sparks. Update then slows the wheel until it stops, plays the roll animation, drops
 * three pods straight down and starts ReleasePods, which throws off more pods until
 * MAX_releasedPods is reached. When the animation ends, the wheel gets its own rigidbody and is
 * tipped over.
 */
using UnityEngine;
using System.Collections;
using DallaVo;
using System.Collections.Generic;

public class Building_LondonEye : MonoBehaviour {
	
	
	private enum WheelState{ Connected, Hit, Rolling, None };
	[SerializeField]
	private AudioSource AS_podSnap;
	[SerializeField]
	private AudioSource AS_roll;
	[SerializeField]
	private GameObject wheel, trailSpark;
	[SerializeField]
	private List<GameObject> sparks = new List<GameObject>();
	[SerializeField]
	private float rotationSpeed = 30;
	[SerializeField]
	private int MAX_releasedPods = 10;
	
	/// <summary>
	/// Counts every dropped pod, including the three initial ones, so with the default 10
	/// ReleasePods throws seven more.
	/// </summary>
	private int CURRENT_releasedPods;
	
	private List<GameObject> pods = new List<GameObject>();
	private Animation wheelAnim;
	
	
	
	private WheelState state;
	private bool hit;
	
	
	void Awake()
	{
		wheelAnim = wheel.GetComponent<Animation>();
		
		//Disable sparks
		foreach(GameObject spark in sparks)
			spark.active = false;
		
		trailSpark.active = false;
		
		
		//Grab pods
		for(int i=0; i<wheel.transform.childCount;i++)
		{
			// Only children whose names contain "Pod" are collected.
			if(wheel.transform.GetChild(i).name.Contains("Pod"))
				pods.Add(wheel.transform.GetChild(i).gameObject);
		}
	}
	
	public void Logic()
	{
		if(!hit)
		{
			hit = true;
			state = WheelState.Hit;
			StartCoroutine(Sparks(0f));
		}
	}
	
	IEnumerator Sparks(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Sparks switch on in random order, one every 0.2 to 0.4 seconds, until the list is empty.
		int index = Random.Range(0,sparks.Count);
		sparks[index].SetActiveRecursively(true);

		sparks.RemoveAt(index);
		
		if(sparks.Count > 0)
			StartCoroutine(Sparks(Random.Range(0.2f, 0.4f)));		
	}
	
	IEnumerator ReleasePods(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		int index = Random.Range(0,pods.Count);		
		DropPod(index, false);

		if(CURRENT_releasedPods < MAX_releasedPods)
			StartCoroutine(ReleasePods(Random.Range(0.2f, 0.6f)));
	}
	
	void DropPod(int index, bool initial)
	{
		CURRENT_releasedPods += 1;
		
		// Reparenting to this object detaches the pod from the rotating wheel.
		pods[index].transform.parent = transform;
		Rigidbody rigid = pods[index].AddComponent<Rigidbody>();
		rigid.mass = 30;
		
		float x,z;
		float xLeft = Random.Range(0.5f,1.0f);
		float xRight = Random.Range(-1f,-0.5f);
		float zLeft = Random.Range(0.5f,1.0f);
		float zRight = Random.Range(-1f,-0.5f);
		//Randomly chose side of adding force
		x = Random.Range(0,2) == 0 ? xLeft : xRight;
		z = Random.Range(0,2) == 0 ? zLeft : zRight;
		
		Vector3 forceVector = Vector3.zero;
		float forcePerMass = 1000;
		
		// With mass 30, an initial drop gets a force of 15000 straight down. A thrown pod gets
		// 30000 upward and 15000 to 30000 on each horizontal axis.
		if(initial)
		{
			forceVector = new Vector3(0,-forcePerMass/2 * rigid.mass,0);
		}
		else{
				forceVector = new Vector3(x * forcePerMass * rigid.mass, forcePerMass * rigid.mass,z * forcePerMass * rigid.mass);			
		}

		rigid.AddForce(forceVector);
		pods.RemoveAt(index);
		
		AS_podSnap.Play();

	}
	
	void Update()
	{
		switch(state)
		{
			case WheelState.Connected:
				// Speed is divided by 10, so the default 30 turns the wheel 3 degrees per second.
				wheel.transform.Rotate(Vector3.forward, rotationSpeed/10 * Time.deltaTime);
				foreach(GameObject pod in pods)
				{
					// Resetting the world rotation each frame keeps the pods hanging upright while
					// the wheel turns.
					pod.transform.rotation = Quaternion.Euler(0,0,0);
				}				
				break;
			case WheelState.Hit:
				//Rotate wheel to a stop
				rotationSpeed -= Time.deltaTime * 25;
				wheel.transform.Rotate(Vector3.forward, rotationSpeed/10 * Time.deltaTime);
				foreach(GameObject pod in pods)
				{
					pod.transform.rotation = Quaternion.Euler(0,0,0);
				}
				if(rotationSpeed <= 0)
				{
					//Mission Controller
					MissionController.Instance.BuildingsHit += 1;
					
					AS_roll.Play();
					wheelAnim.Play();
					CameraManager.Instance.LondonEyeSetOff();
					trailSpark.active = true;
					
					DropPod(Random.Range(0,pods.Count), true);
					DropPod(Random.Range(0,pods.Count), true);
					DropPod(Random.Range(0,pods.Count), true);
					
					StartCoroutine(ReleasePods(1f));
					state = WheelState.Rolling;
				}
				break;
			case WheelState.Rolling:
				if(wheelAnim.isPlaying)
				{
					// The trail follows the wheel on x and z but keeps its own height.
					trailSpark.transform.position = new Vector3(wheel.transform.position.x, trailSpark.transform.position.y, wheel.transform.position.z);
				}
				else
				{
					trailSpark.GetComponent<ParticleSystem>().enableEmission = false;
					AS_roll.Stop();
					Rigidbody rigid = wheel.AddComponent<Rigidbody>();
					rigid.mass = 1000;
					// A force of 500 per unit of mass along z, applied at height 50, tips the
					// wheel over to a side chosen at random.
					int appliedForce = Random.Range(0,2)==0 ? -500 : 500; 
					rigid.AddForceAtPosition(new Vector3(0,0,rigid.mass * appliedForce), new Vector3(wheel.transform.position.x,50,wheel.transform.position.z));
					
					state = WheelState.None;
				}
				break;
			case WheelState.None:
				break;
		}
	}
}

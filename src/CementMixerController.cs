/*
 * Rotates a mixer transform each frame until Hit frees its rigidbody and pushes it with a random
 * force at a random point. After that, Update drives particle emission from the body's speed, and
 * turns the collider on once the mixer is over 13 units from this object.
 */
using UnityEngine;

public class CementMixerController : MonoBehaviour 
{
    public Transform transMixer;
    private Transform cachedTrans;
	
	private CapsuleCollider cc;
	private bool crashed;
	private ParticleSystem ps;

	public CementMixerController() {}

	void Awake()
	{
		cachedTrans = base.transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		ps = GetComponentInChildren<ParticleSystem>();
		ps.enableEmission = false;
		
		cc = GetComponentInChildren(typeof(CapsuleCollider)) as CapsuleCollider;
		cc.enabled = false;
		// The centre of mass sits half a unit below the collider's centre height.
		transMixer.rigidbody.centerOfMass = new Vector3(0,-0.5f+cc.center.y,0);	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!crashed)
		{
        	transMixer.Rotate(Vector3.forward, 100 * Time.deltaTime);
		}
		else
		{
			ps.enableEmission = true;
			float magnitude = transMixer.rigidbody.velocity.magnitude;
			if(magnitude < 3)
			{
				magnitude = 0;
			}
			// Speeds under 3 give no emission; a speed of 6 gives rate 6 and start speed 4.
			ps.emissionRate = magnitude;
			ps.startSpeed = ps.emissionRate / 1.5f;
			
			if(!cc.enabled)
			{
				if(Vector3.Distance(transMixer.position, cachedTrans.position) > 13)
				{
					cc.enabled = true;
				}
			}
		}
	}
	
	public void Hit()
	{
		crashed = true;
		transMixer.rigidbody.isKinematic = false;
		int forceMagnitude = Random.Range(20000,40000);
		Vector3 direction = new Vector3(Random.Range(0,2) == 0 ? Random.Range(-1f,-0.5f) : Random.Range(0.5f,1f), Random.Range(0.5f,1f),Random.Range(-0.5f,-1f));
		Vector3 position = transMixer.position + transMixer.forward * Random.Range(2f,5f) + transMixer.up*Random.Range(0,-4f);
		transMixer.rigidbody.AddForceAtPosition(direction*forceMagnitude, position);
	}
}

/*
 * Aims a tank's turret at the target passed to SetTarget and fires a few shots at it. Update
 * disables the component when there is no target or a shot is pending. Otherwise, while the target
 * is at least 10 units away and the tank is upright, Update turns the turret toward it at 90
 * degrees per second in the horizontal plane. Once the turret is aligned and the WaitToShoot delay
 * is over, Shoot waits, plays the cannon sound and flash, and makes the target explode. Shoot
 * re-enables the component for the next shot until the 2 to 4 shots are used.
 */
using UnityEngine;
using System.Collections;

public class TankVengence : MonoBehaviour {

	public Transform target;
	private bool shootTimesUp;
	private bool canShoot;
	private int shotsToTake;
	public Transform turret;
	public Renderer muzzleFlash;
	private bool targetFarEnough;
	private bool upright;

	// Use this for initialization
	void Start () {
		target = null;
		canShoot = true;
		shootTimesUp = false;
		muzzleFlash.enabled = false;
		targetFarEnough = false;
		// The integer Random.Range excludes 5, so this gives 2, 3 or 4 shots.
		shotsToTake = Random.Range(2, 5);
		upright = false;
	}

	// Update is called once per frame
	void Update () {

		// Cleared each frame and set again as the checks below pass, so IsTargetting reports this
		// frame's result.
		targetFarEnough = false;
		upright = false;

		if (target == null || turret == null || canShoot == false) {
			//DISABLE
			enabled = false;
			return;
		}

		Vector3 VectorToTarget = target.position - turret.transform.position;
		VectorToTarget.y = 0;

		float distToTarget = VectorToTarget.magnitude;

		// Won't aim or fire at targets closer than 10 units horizontally, so targetFarEnough is
		// true only for targets beyond that.
		if (distToTarget < 10) {
			return; 
		}

		targetFarEnough = true;

		// Upright means the tank's up axis is within about 8 degrees of world up, since cos 8° ≈
		// 0.99.
		bool _upright = (Vector3.Dot (transform.up, Vector3.up) >= 0.99f);
		
		if (_upright == false) {
			return;
		}

		upright = true;
		
		// Only a turret pointing at the target counts as aligned.
		if (Vector3.Dot (turret.transform.forward, VectorToTarget.normalized) > 0.99f && shootTimesUp) {
			
			StartCoroutine(Shoot());
			
			return;
		}
		
		Quaternion q = Quaternion.LookRotation (VectorToTarget);
		
		turret.transform.rotation = Quaternion.RotateTowards (turret.transform.rotation, q, 90 * Time.deltaTime); 
	}

	public void SetTarget(Transform newTarget)
	{
		// Re-enables the component even when a target is already held; only the first target is
		// kept and starts the shot delay.
		enabled = true;
		
		if(target != null)
			return;

		target = newTarget;

		StartCoroutine (WaitToShoot ());
	}

	public bool IsTargetting()
	{
			if(enabled == true)
			{
				if(target != null)
				{
					if(canShoot == true || shotsToTake > 0)
					{
						if(targetFarEnough == true && upright == true)
						{
							return true;
						}
					}
				}
			}

		return false;
	}

	IEnumerator MuzzleFlash(){

		muzzleFlash.enabled = true;

		yield return new WaitForSeconds(0.2f);

		muzzleFlash.enabled = false;
	}

	IEnumerator WaitToShoot()
	{
		shootTimesUp = false;
		
		yield return new WaitForSeconds (Random.Range (1.0f, 2.0f));
		
		shootTimesUp = true;
	}

	IEnumerator Shoot()
	{
		// With canShoot false, the next Update disables the component, so aiming stops while this
		// shot is pending.
		canShoot = false;

		yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));

		VehicleController vc = target.gameObject.GetComponent<VehicleController> ();

		if (vc) {

			GameManager.Instance.PlaySound(SOUND.CANNON);
			
			StartCoroutine (MuzzleFlash());

			vc.MakeItExplode(true, 100);

			shotsToTake--;

			// After the last shot, or when the target has no VehicleController, canShoot stays
			// false. Any later SetTarget is then switched off again by Update.
			if(shotsToTake > 0)
			{
				StartCoroutine (WaitToShoot ());
				
				canShoot = true;
				enabled = true;
			}
		}
	}
	
	
}

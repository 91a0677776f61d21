/*
 * Detonate stores the blast settings and rolls a percentage chance. On success it starts Explode,
 * which waits timeToExplode, spawns the effect and then runs DoExplode. DoExplode plays a sound,
 * destroys this object's vehicle if its material is destroyed, and pushes every rigidbody within
 * radius of a jittered blast centre. It can also destroy the closest vehicle and switch the camera
 * to matrix mode. The explode and exploded flags let other code tell a pending blast from a
 * finished one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomExplosion : MonoBehaviour {

	public enum ExplosionType
	{
		Large,
		Small,
		None,
	};
	
	public float timeToExplode = 0f;
	
	private int force = 0;
	private int radius = 0;
	
	private bool matrixEligible = true;
	
	public bool explode = false;
	public bool exploded = false;
	
	private bool destroyNearest = false;
	
	private Vector3 explosionPosition;
	
	private float destructionRadius = 5f;
	
	public ExplosionType explosionType = ExplosionType.None;
	
	public bool HasExploded ()
	{
		return exploded;
	}
	
	/// <summary>
	/// True only while a detonation is pending and has not yet gone off.
	/// </summary>
	public bool SetToExplode ()
	{
		if(exploded)
		{
			return false;
		}
		
		return explode;
	}
	
	
	public bool Detonate(ExplosionType type, Vector3 position, float minimumTimeToExplode, float maximumTimeToExplode, int percentageToExplode, int force, int radius, bool matrixEligible, bool destroyNearest)
	{
		explosionType = type;
		explosionPosition = position;
		
		this.force = force;
		this.radius = radius;
		this.matrixEligible = matrixEligible;
		this.destroyNearest = destroyNearest;
		
		// The integer roll covers 0 to 100. With 100 the blast always goes off, and with 30 it
		// goes off in 31 of 101 cases.
		int rand = Random.Range(0,101);
		
		if(rand <= percentageToExplode)
		{
			timeToExplode = Random.Range(minimumTimeToExplode, maximumTimeToExplode);
			
			StartCoroutine(Explode());
			
			explode = true;
			
			return true;
		}
		
		return false;
		
	}

	IEnumerator Explode ()
	{
		yield return new WaitForSeconds (timeToExplode);
		
		switch(explosionType)
		{
		case ExplosionType.Small:
			SpecialEffectsManager.Instance.AddExplosion(explosionPosition, SpecialEffectsManager.Instance.smallExplosion, true);
			break;
		case ExplosionType.Large:
			SpecialEffectsManager.Instance.AddExplosion(explosionPosition, SpecialEffectsManager.Instance.largeExplosion, true);
			break;
		}

		DoExplode();
	}
	
	private void DoExplode ()
	{
		float totalForceApplied = 0f;
		
		// The flag is cleared before any work, so one detonation applies its forces once.
		if(explode)
		{
			explode = false;
			exploded = true;
			
			GameManager.Instance.PlaySound(SOUND.EXPLOSION);
			
			VehicleController vc = GetComponent<VehicleController>();
			
			if((vc != null) && (vc.materialDestroyed))
			{
				vc.DestroyVehicle();
			}
			
			// The centre is shifted 0 to 10 units down, up to 5 units left or right, and up to 10
			// units forward or back, so repeated blasts push differently.
			Vector3 blastCentre = explosionPosition + Vector3.down * Random.Range(0f,10f) + Vector3.left * Random.Range(-5f,5f) + Vector3.forward * Random.Range(-10f,10f);
			
			Collider[] hitColliders = Physics.OverlapSphere(blastCentre, radius);
			
			// Starts at destructionRadius (5), so destroyNearest only considers vehicles within 5
			// units of the blast centre.
			float nearestDistance = destructionRadius;
			
			VehicleController nearestVehicle = null;
			
			foreach (Collider hitCollider in hitColliders)
			{
				
				VehicleController hitVehicle = hitCollider.gameObject.GetComponent<VehicleController>();
					
				if(hitVehicle != null)
				{	
						hitVehicle.isUnderLaneControl = false;
				
						if(hitVehicle.damage < hitVehicle.explosionDamageThreshold)
						{
							float damageToApply = Mathf.Abs(Vector3.Distance(hitCollider.transform.position, blastCentre) - radius) * 10f;
					
							if(PowerupManager.Instance.tapsplosionInEffect == 0)
							{
								damageToApply = damageToApply / 10f;
							}
					
							hitVehicle.ForceBehaviour();
						}
				}
				
				if(hitCollider.rigidbody)
				{
					if(destroyNearest)
					{
						float distToObj = Vector3.Distance(hitCollider.transform.position, blastCentre);
						
						// The threshold starts at destructionRadius and shrinks to each vehicle
						// taken, so the closest vehicle within 5 units wins.
						if(hitVehicle != null && distToObj < nearestDistance)
						{
							nearestVehicle = hitVehicle;
							nearestDistance = distToObj;
						}
					}
					
					float upwardsMultiplier = 1f;
					
					// The force grows with the square root of mass. For example, force 800 on a
					// mass of 4 gives 0.025 × 800 × 2 = 40.
					float fullForce = 0.025f * force * Mathf.Sqrt(hitCollider.rigidbody.mass);
					
					if(hitCollider.gameObject == gameObject)
					{
						upwardsMultiplier = 2f;
					}
					
					// The upward modifier is radius/4000; radius 200 gives 0.05, doubled to 0.1
					// for this object's own body.
					hitCollider.rigidbody.AddExplosionForce(fullForce, blastCentre, radius, radius/4000f * upwardsMultiplier, ForceMode.Impulse);

					totalForceApplied += fullForce;

				}
			}
			
			if(destroyNearest && nearestVehicle != null)
			{
				nearestVehicle.DestroyVehicle();
			}
			
			// Matrix mode needs more than 700 total force (a chance above 0.1), then a roll within
			// the chance, then a further 10 percent roll. For example, 3500 total force gives 0.5,
			// so the overall odds are 5 percent when eligible.
			float matrixChance = Mathf.Clamp01(totalForceApplied / 7000);
			
			if(matrixChance > 0.1f)
			{
				if(Random.Range(0f, 1f) <= matrixChance)
				{
					if(Random.Range(0f, 1f) < 0.1f)
					{
						if(matrixEligible)
						{
							CameraManager.Instance.MatrixModeOn(gameObject);
						}
					}
				}
			}
		}
	}
}

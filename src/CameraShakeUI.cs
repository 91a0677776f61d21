/*
 * Shakes a UI transform: each Shake call adds one unit of magnitude, which LateUpdate decays at 2
 * per second while jittering the local position, then puts back the position captured in Awake.
 */
using UnityEngine;

public class CameraShakeUI : MonoBehaviour
{
	#region private vars
	private Transform cachedTrans;
	private Vector3 originalPosition = Vector3.zero;
	
	private float currentMagnitude = 0;
	
	#endregion
	
	#region settings
	
	private float magnitudePerShake = 1.0f;
	
	private float decreaseRate = 2;
	
	private float baseStrength = 20;
	
	#endregion
	
	#region MonoBehaviour Functions
	
	void Awake () {
		
		this.cachedTrans = transform;
		
		originalPosition = cachedTrans.localPosition;
		
	}
	
	void LateUpdate () {
		
		if(currentMagnitude > 0)
		{
			
			currentMagnitude -= Time.deltaTime*decreaseRate;
			
			// Offsets run from 0 to 20 * magnitude on x and y only, always toward positive values;
			// one Shake lasts about 0.5 s.
			cachedTrans.localPosition = new Vector3(Random.Range(0,baseStrength * currentMagnitude),Random.Range(0,baseStrength * currentMagnitude),originalPosition.z);
			
			// Back in place once the shake has died away.
			if(currentMagnitude <= 0)
				cachedTrans.localPosition = originalPosition;
		}
	
	}
	
	public void Shake () {
		
		currentMagnitude+=magnitudePerShake;
		
	}
	#endregion
}

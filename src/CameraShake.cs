using UnityEngine;

/// <summary>
/// Shakes a gameplay camera around wherever the camera scripts put it: each frame the last offset
/// is taken back and a new random one, scaled by the current magnitude, is added.
/// </summary>
public class CameraShake : MonoBehaviour
{
	#region private vars
	private Transform cachedTrans;
	private Vector3 lastOffset = Vector3.zero;
	private Vector3 shakenPosition = Vector3.zero;
	
	private float currentMagnitude = 0;
	
	#endregion
	
	#region settings
	
	/// <summary>
	/// Magnitude lost per second.
	/// </summary>
	public float decreaseRate = 2;
	
	/// <summary>
	/// Largest offset, in world units, per unit of magnitude.
	/// </summary>
	public float baseStrength = 0.5f;
	
	#endregion
	
	#region MonoBehaviour Functions
	
	void Awake () {
		
		this.cachedTrans = transform;
		
	}
	
	void LateUpdate () {
		
		if(currentMagnitude <= 0 && lastOffset == Vector3.zero)
			return;
		
		RemoveOffset();
		
		if(currentMagnitude > 0)
		{
			// Falls by 2 per second, so a shake of 1 lasts 0.5 s.
			currentMagnitude -= Time.deltaTime * decreaseRate;
			
			if(currentMagnitude > 0)
			{
				float reach = baseStrength * currentMagnitude;
				lastOffset = new Vector3(Random.Range(-reach, reach), Random.Range(-reach, reach), 0f);
				cachedTrans.position += lastOffset;
				shakenPosition = cachedTrans.position;
			}
			else
			{
				currentMagnitude = 0;
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Shakes at least this hard; a weaker call during a stronger shake changes nothing, so a caller
	/// may ask every frame.
	/// </summary>
	public void Shake (float magnitude) {
		
		if(magnitude > currentMagnitude)
			currentMagnitude = magnitude;
		
	}
	
	/// <summary>
	/// Stops shaking and puts the camera back at once.
	/// </summary>
	public void RapidReturn () {
		
		currentMagnitude = 0;
		RemoveOffset();
		
	}
	
	private void RemoveOffset()
	{
		// Only taken back if nothing else has moved the camera since it was shaken.
		if(lastOffset != Vector3.zero && cachedTrans.position == shakenPosition)
			cachedTrans.position -= lastOffset;
		
		lastOffset = Vector3.zero;
	}
}

/*
 * Calls a named method on another script through Invoke when a collision or trigger involves an
 * object with the configured tag, or any object if the tag is empty. With invokeOnce set, only the
 * first match from either callback fires.
 */
using UnityEngine;

public class CollisionInvoke : MonoBehaviour {
	[SerializeField] private UnityEngine.MonoBehaviour Invoking_Script;
	[SerializeField] private string Tag_To_Invoke = "Vehicle";
	[SerializeField] private string Method_To_Invoke;
	[SerializeField] private bool invokeOnce;
	/// <summary>
	/// Shared by both callbacks, so a trigger that follows a collision also counts as already
	/// invoked.
	/// </summary>
	private bool invoked;
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty)
		{
			if(invokeOnce && invoked)
				return;
			
			invoked = true;
			
			Invoking_Script.Invoke(Method_To_Invoke, 0);
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty)
		{
			if(invokeOnce && invoked)
				return;
			
			invoked = true;
			
			Invoking_Script.Invoke(Method_To_Invoke, 0);
		}
	}
}

/*
 * Switches every renderer in a serialized list on or off together.
 */
using UnityEngine;

public class CameraSceneEnabler : MonoBehaviour
{
	[SerializeField]
	Renderer[] objects;
	
	public void SetEnable(bool state)
	{	
		for(int i=0; i<objects.Length; i++)
		{
			objects[i].enabled = state;	
		}	
	}
}

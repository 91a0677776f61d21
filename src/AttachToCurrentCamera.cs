/*
 * Moves this object to the main camera's position each time the camera this script sits on is
 * about to render.
 */
using UnityEngine;

public class AttachToCurrentCamera : MonoBehaviour 
{
	void OnPreRender()
	{
		transform.position = Camera.mainCamera.transform.position;
	}
}

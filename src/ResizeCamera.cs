/*
 * Sets the orthographic camera's half-height to 384 units on tablets and 320 otherwise, once in
 * Awake.
 */
using UnityEngine;
using DallaVo;

public class ResizeCamera : MonoBehaviour
{
    public bool Landscape = false;

	void Awake()
	{
		if (NPUtility.IsTablet())
		{
			this.GetComponent<Camera>().orthographicSize = 384;
		}
		else
		{
			this.GetComponent<Camera>().orthographicSize = 320;
		}
	}
}

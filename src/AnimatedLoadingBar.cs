/*
 * Starts animation 0 on the PackedSprite of this GameObject.
 */
using UnityEngine;

public class AnimatedLoadingBar : MonoBehaviour
{
	public void PlayAnim()
	{
		GetComponent<PackedSprite>().PlayAnim(0);
	}
}

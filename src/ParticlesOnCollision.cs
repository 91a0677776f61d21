/*
 * On each matching collision, every listed particle system is moved to each contact point and
 * played; an empty tag accepts any collider.
 */
using UnityEngine;

public class ParticlesOnCollision : MonoBehaviour
{
	[SerializeField]
	ParticleSystem[] particles;

	[SerializeField]
	bool once;
	bool hit;

	[SerializeField]
	string Tag_To_Invoke = "Vehicle";

	void OnCollisionEnter( Collision other )
	{
		if ( other.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty )
		{
			// With once set, only the first matching hit plays.
			if( once && hit ) { return; }

			hit = true;

			foreach( ContactPoint contact in other.contacts )
			{
				foreach( ParticleSystem sys in particles )
				{
					sys.transform.position = contact.point;
					sys.Play();
				}
			}
		}
	}
}

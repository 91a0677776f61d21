/*
 * When hit, launches every firework, each after its own delay of 1.5 to 2.5 seconds. A firework is
 * detached, given a rigidbody, pushed upward, starts emitting particles and plays a random
 * whistle. After minExplodeTime to maxExplodeTime seconds it detonates with `force`, a firework
 * effect is spawned at its position, and the firework is destroyed.
 */
using UnityEngine;
using System.Collections;

public class FireworksTruckController : MonoBehaviour {

    [SerializeField] private GameObject[] fireworks;
    [SerializeField] private AudioClip[] audio_whistles;

    public float minExplodeTime, maxExplodeTime;
    public int force;

    public void Hit() {
        for(int i = 0; i < fireworks.Length; i++) {
            StartCoroutine(Fire(fireworks[i], Random.Range(1.5f, 2.5f)));
        }
    }

    IEnumerator Fire(GameObject firework, float waitTime) {
        yield return new WaitForSeconds(waitTime);

        firework.transform.parent = null;
        Rigidbody rigid = firework.AddComponent<Rigidbody>();
        // The force is a fixed 3000 along the firework's own up axis, so a tilted rocket flies off
        // at an angle.
        rigid.AddForce(firework.transform.up * 3000); //Fire into the air

        firework.GetComponentInChildren<ParticleSystem>().enableEmission = true; //Enable particles!

        AudioSource AS = firework.GetComponent<AudioSource>();
        // audio_whistles must not be empty, because an empty array makes index 0 out of range.
        AS.clip = audio_whistles[Random.Range(0, audio_whistles.Length)];
        AS.Play();

        yield return new WaitForSeconds(Random.Range(minExplodeTime, maxExplodeTime));

        RandomExplosion explosion = firework.AddComponent<RandomExplosion>();
        explosion.Detonate(RandomExplosion.ExplosionType.None, firework.transform.position, 0.0f, 0.0f, 100, force, 30, false, false);
        yield return null;

        SpecialEffectsManager.Instance.AddFirework(firework.transform.position);

        Destroy(firework);
    }
}

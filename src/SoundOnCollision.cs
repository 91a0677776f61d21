/*
 * Plays a random clip from sounds when a collision passes a tag filter and an impact score above
 * forceToInvoke. A 1 second cooldown follows each played clip and also the moment the object
 * wakes.
 */
using UnityEngine;
using System.Collections;

public class SoundOnCollision : MonoBehaviour
{

    [SerializeField]
    private AudioClip[] sounds;

    [SerializeField]
    private string[] tags;

    [SerializeField]
    private float forceToInvoke = 1000;

    private AudioSource AS_hit;
    private Rigidbody cachedRigid;

    /// <summary>
    /// Cleared by each Cooldown and set again 1 second later.
    /// </summary>
    private bool soundEligible = true;


    void Awake()
    {
        cachedRigid = rigidbody;
        AS_hit = gameObject.AddComponent<AudioSource>();
        // Starting the cooldown here mutes any hit during the first second.
        StartCoroutine(Cooldown());			
    }

    void OnCollisionEnter(Collision other)
    {
        bool tagValid = false;
        // An empty tag list accepts every collider; otherwise the other object's tag must match
        // one entry.
        if (tags.Length == 0)
        {
            tagValid = true;
        }
        else
        {
            for (int i = 0; i < tags.Length; i++)
            {
                if (other.gameObject.tag == tags[i])
                {
                    tagValid = true;
                }
            }
        }

        if (tagValid && soundEligible)
        {
            float impact = 1;
            // With forceToInvoke at 0 no velocity is read. impact stays 1, so any accepted hit plays.
            if (forceToInvoke != 0)
            {
                Rigidbody otherBody = other.rigidbody;
                
                if(otherBody == null && cachedRigid != null) {
                    // Impact score is |vx+vy| times mass, and z is ignored. For example, velocity
                    // (10,-4) with mass 200 gives 1200. If neither side has a body, impact stays 1.
                    impact = Mathf.Abs(cachedRigid.velocity.x + cachedRigid.velocity.y) * cachedRigid.mass;
                } else if(otherBody != null && cachedRigid == null) {
                    impact = Mathf.Abs(otherBody.velocity.x + otherBody.velocity.y) * otherBody.mass;
                } else if(otherBody != null && cachedRigid != null) {
                     // When both objects have bodies, relative velocity is scored and both masses
                     // multiply it. Self (10,0) with mass 2 against other (4,0) with mass 3 gives
                     // |6|*6 = 36.
                     impact = Mathf.Abs(cachedRigid.velocity.x - otherBody.velocity.x + (cachedRigid.velocity.y - otherBody.velocity.y)) * cachedRigid.mass * otherBody.mass;
                }
            }

            // The comparison is strict, so a score equal to the threshold plays nothing.
            if (impact > forceToInvoke)
            {
                // The upper bound is exclusive, so every clip can be picked; sounds must hold at
                // least one clip.
                int clipIndex = Random.Range(0, sounds.Length);
                AS_hit.clip = sounds[clipIndex];
                AS_hit.Play();
                StartCoroutine(Cooldown());		
            }
        }

    }

    IEnumerator Cooldown()
    {
        soundEligible = false;
        yield return new WaitForSeconds(1.0f);
        soundEligible = true;
    }
}

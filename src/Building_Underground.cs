/*
 * Captures vehicles that touch this object by collision or trigger, turns off their gravity and
 * pulls them toward a target point each frame. A vehicle is destroyed once it is within 10 units
 * of the target. The Crash coroutine then plays a sound, fires a camera event and starts
 * particles. The eligibleEffects flag lets only one crash sequence run at a time. The first
 * capture also counts one mission hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Building_Underground : MonoBehaviour
{

    [SerializeField] private ParticleSystem[] particles;
    [SerializeField] private GameObject targetLocation;

    private List<GameObject> caughtCars = new List<GameObject>();

    private Vector3 target;
    private bool once;
    private AudioSource AS_hit;

    private bool eligibleEffects = true;
    void Awake()
    {
        target = targetLocation.transform.position;
        AS_hit = GetComponent<AudioSource>();
    }
    void Update()
    {
        if (caughtCars.Count > 0)
        {
            for (int i = 0; i < caughtCars.Count; i++)
            {
                if (caughtCars[i] != null)
                {
                    
                    float dist = Vector3.Distance(caughtCars[i].transform.position, target);
                    // A lerp factor of deltaTime*20/dist moves the car about 20 units per second
                    // whatever its distance: at dist 100 and dt 0.02 it covers 0.4 units.
                    caughtCars[i].transform.position = Vector3.Lerp(caughtCars[i].transform.position, target, Time.deltaTime *(20 / dist));
                    // The break means at most one car is destroyed per frame, and the list is not
                    // walked past the removed index.
                    if (dist < 10f)
                    {
                        Destroy(caughtCars[i]);
                        caughtCars.RemoveAt(i);
                        // While a crash sequence is still running, a second arrival is destroyed
                        // silently with no sound or particles.
                        if (eligibleEffects)
                        {
                            StartCoroutine(Crash());
                        }
                        break;
                    }
                }
                else
                {
                    caughtCars.RemoveAt(i);
                }
            }
        }
    }

    private IEnumerator Crash()
    {
        eligibleEffects = false;
        AS_hit.Play();
        // Total timing: camera at 2.8 s, particles at 3.2 s, and effects become eligible again at
        // 5.2 s.
        yield return new WaitForSeconds(2.8f);
        CameraManager.Instance.UndergroundSetOff();
        yield return new WaitForSeconds(0.4f);
        foreach (ParticleSystem particle in particles)
        {
            // Only particle systems that have finished are restarted, so one still playing is left
            // alone.
            if (!particle.IsAlive())
            {
                particle.Play();
            }
        }
        yield return new WaitForSeconds(2f);
        eligibleEffects = true;
    }

    /// <summary>
    /// The same car can be added twice if both handlers fire; once it is destroyed, its leftover
    /// entry reads as null and is dropped on a later frame.
    /// </summary>
    public void Logic(GameObject go)
    {
        if (!once)
        {
            once = true;
            MissionSystem.IncrementProgression("HIT_SUBWAY", 1f);
            MissionController.Instance.BuildingsHit++;
        }
        caughtCars.Add(go);
        // The vehicle must have a Rigidbody. Gravity is turned off so falling does not fight the
        // lerp toward the target.
        go.GetComponent<Rigidbody>().useGravity = false;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Vehicle")
        {
            Logic(other.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Vehicle")
        {
            Logic(other.gameObject);
        }
    }
}

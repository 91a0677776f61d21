/*
 * Spawns effect and explosion prefabs at given positions or on given objects, reached through a
 * singleton. The Instance getter creates a bare GameObject carrying the component when no instance
 * is registered. Awake registers the first instance in a scene and destroys any later duplicates.
 * Vehicle smoke is limited by a running counter and a flag that a coroutine clears after a delay.
 */
using UnityEngine;
using System.Collections;

public class SpecialEffectsManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake or by the Instance getter, and read by both to keep a single instance.
    /// </summary>
    private static volatile SpecialEffectsManager _instance;
    static object _lock = new object();
    public LayerMask explosionMask;

    public GameObject[] firework;
    public GameObject flameEffect;
    public GameObject smokeEffect;
    public GameObject smokeVehicleEffect;
    public GameObject largeExplosion;
    public GameObject smallExplosion;
    public GameObject sparks;
    public GameObject steam;
    public GameObject damageItems;

    // Crane State and Joint
    bool craneStart = false;
    HingeJoint craneJoint;

    // Camera Shake Script for explosions
    CameraShake cameraShake;

    int smokeCount = 0;
    bool eligibleSmoke = true;

    private SpecialEffectsManager()
    {
    }

    ////// ACCESSORS //////
    public static SpecialEffectsManager Instance
    {
        get
        {
            // The object created here gets the component with its prefab fields unset, so the
            // effect methods need an instance configured in a scene.
            if (_instance == null)
            {
                lock (_lock)
                {
                    var tempInstance = new GameObject();
                    tempInstance.AddComponent("SpecialEffectsManager");
                    _instance = tempInstance.GetComponent<SpecialEffectsManager>();
                    tempInstance.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }

    /////// FUNCTIONS

    public void AddFirework(Vector3 position)
    {
        // The integer overload of Random.Range excludes the upper bound, so any index in the array
        // can be picked; the array needs at least one prefab.
        int random = Random.Range(0, firework.Length);

        Instantiate(firework[random], position, Quaternion.identity);
    }

    public void AddFlames(GameObject parentObject)
    {
        // Parenting makes the flames follow the object as it moves.
        GameObject flameGameObject = (GameObject)Instantiate(flameEffect, parentObject.transform.position, Quaternion.identity);

        flameGameObject.transform.parent = parentObject.transform;
    }

    public void AddSmoke(GameObject parentObject)
    {
        // Not parented, so the smoke stays where the object was when it was spawned.
        Instantiate(smokeEffect, parentObject.transform.position, Quaternion.identity);
    }

    public void AddSpark(GameObject parentObject, Vector3 position)
    {
        // Spawned at the given point rather than the parent's origin, then attached so it moves
        // with the parent.
        GameObject sparkGameObject = (GameObject)Instantiate(sparks, position, Quaternion.identity);

        sparkGameObject.transform.parent = parentObject.transform;
    }

    public void AddExplosion(Vector3 position, GameObject explosionPrefab, bool withCarParts)
    {
        // After spawning the prefab, it shakes the camera through CameraManager.
        Instantiate(explosionPrefab, position, Quaternion.identity);

        CameraManager.Instance.Shake(1);
    }

    public GameObject CreateSteam(GameObject parentObject)
    {
        // Not parented; the caller receives the object and is responsible for it.
        GameObject steamObject = (GameObject)Instantiate(steam, parentObject.transform.position, Quaternion.identity);

        return steamObject;
    }

    public GameObject CreateVehicleSmoke(GameObject parentObject)
    {
        GameObject smoke = null;

        // At most six vehicle smokes are ever created by this instance, since smokeCount only goes
        // up, and they are spaced at least 0.4 s apart. For calls at 0, 0.1 and 0.5 s, the first
        // and third create smoke and the second returns null, so callers must handle null.
        if (smokeCount < 6 && eligibleSmoke == true)
        {
            smokeCount++;

            eligibleSmoke = false;
            StartCoroutine(WaitForSmoke());

            smoke = (GameObject)Instantiate(smokeVehicleEffect, parentObject.transform.position, Quaternion.identity);
        }

        return smoke;
    }

    IEnumerator WaitForSmoke()
    {
        // Re-enables smoke after the delay; the coroutine runs on this component.
        yield return new WaitForSeconds(0.4f);

        eligibleSmoke = true;
    }

    ////// BUILT-IN METHODS //////

    void Awake()
    {
        //If a Singleton already exists and you find
        //another reference in scene, destroy it!
        if (_instance != null && _instance != this)
        {
            // Destroys the duplicate's whole GameObject, not just this component.
            Destroy(this.gameObject);
            return;
        }

        //If I am the first instance, make me the Singleton
        if (_instance == null)
        {
            _instance = GetComponent<SpecialEffectsManager>();
        }
    }
}

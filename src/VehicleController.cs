/*
 * Runs a single traffic vehicle in a Unity scene. On start it randomises its look, picks an alarm
 * clip and sometimes starts looping custom music, then it advances a lane position from its speed.
 * When it hits a vehicle in another lane, or any vehicle once the game is over, it marks itself
 * crashed, pays cash, ends the game, kicks the body upward and sounds its alarm. After that, every
 * collision adds to a damage total that drives explosion, scoring and the tiers of steam, smoke
 * and flames that Update shows each frame. Awake must cache the rigidbody before Initialise sets
 * the centre of mass from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using DallaVo;

/// <summary>
/// Most state is public so lane, mission and game managers can read and set speed, position and
/// stop flags directly.
/// </summary>
public class VehicleController : MonoBehaviour
{

    [SerializeField]
    public bool isParked;
    /// <summary>
    /// Set in Start and again in Initialise, so code that runs before Start must not rely on it.
    /// </summary>
    private Transform cachedTrans;
    private Rigidbody cachedRigid;


    #region LOOK

    public enum Type
    {
        Bike,
        Hatchback,
        ReliantRobin,
        Mini,
        Estate,
        Taxi,
        HippieVan,
        WhiteVan,
        LuxuryCar,
        SportsCar,
        Bentley,
        Limo,
        Tractor,
        Truck,
        Coach,
        Bus,
        Transporter,
        Tank,
        Emergency,
        Tanker,
        Digger,
        FireworksTruck,
        JetCar,
        CementMixer,
        IceCreamVan,
        MAX
    }

    public enum AccelerationType
    {
        General, Heavy, Sports, Tractor_Tank, Jet
    }

    /// <summary>
    /// Picks both the random-look branch in Start and the type-specific reactions in
    /// ForceBehaviour, Update and the collision handler.
    /// </summary>
    public Type type = Type.Hatchback;
    public AccelerationType accelerationType;
    public GameObject shadow;

    public bool isUnderLaneControl = true;
    public Material[] materialList;
    public Material materialDestroyed;
    public Material materialWheelDestroyed;

    public float damageScoreMultiplier = 1.0f;

    /// <summary>
    /// Added to the box collider's centre height to give the rigidbody's centre of mass; with the
    /// default -1 and a collider centred at y = 1.2, the mass sits at y = 0.2.
    /// </summary>
    public float centerOfGravityOffset = -1f;

    #endregion


    #region SCORING

    public int maxPoints;
    public int minPoints;
    public int laneIndex;
    public float damage;
    /// <summary>
    /// Damage tiers in Update scale from this value; with the default 500, steam shows up to 250,
    /// smoke above that, and flames from 375.
    /// </summary>
    public float explosionDamageThreshold = 500;
    public float waited;
    public float currentSpeed;
    public float acceleration;
    public float lastPosition;
    public float position;
    /// <summary>
    /// The large default acts as a stop point far beyond any reachable position until something
    /// sets a real one.
    /// </summary>
    public float stopPoint = 99999;
    public bool isStopping;
    public bool stoppedForLight;
    public bool isGoingForGreen;
    public bool playedAccelerate;
    public bool survived;
    public bool debugging;
    #endregion


    #region AUDIO

    public int PlayValue
    {
        get { return playValue; }
        set { playValue = value; }
    }

    public IndicatorFlasher indicatorFlasher;
    public AudioSource audioSource;
    public bool isOnFire;
    private bool isSteaming;
    private bool isSmoking;
    public bool hasExploded;
    public float minimumTimeToExplode = 1.5f;
    public float maximumTimeToExplode = 3;
    public int percentageToExplode = 50;
    public int force = 3000;
    public int radius = 20;
    [SerializeField]
    private int playValue = 38;
    public bool isAlarmOn = true;
    private SOUND alarmSound;

    #endregion

    #region CRASHING

    private bool crashed;
    private bool collisionLocationUpdated;
    private bool reportedParked;

    #endregion

    #region COLLISIONS / GAP

    public float stopGapFront;
    public float stopGapBehind;

    #endregion


    #region EXPLOSIONS

    public enum ExplosionType
    {
        Small, Large
    };
    public ExplosionType explosionType;

    #endregion


    #region CUSTOM AUDIO

    public AudioClip customMusic;
    public AudioSource AS_custom;
    public bool customAudioPlaying;
    private bool customAudioDelaying;

    #endregion


    #region ALARM

    /// <summary>
    /// Zero means the alarm has not started yet; PlayAlarm checks this so the alarm starts only
    /// once per vehicle.
    /// </summary>
    private double alarmStartTime;

    #endregion


    #region INVULNERABILITY

    private bool behaviourForced;

    private GameObject steam;

    // Used to manipulate the entities
    private Vector3 spawn = Vector3.zero;
    private Vector3 direction = Vector3.zero;
    #endregion

    /// <summary>
    /// Filled in Awake and used by DestroyVehicle to hide or re-skin each wheel.
    /// </summary>
    private List<GameObject> wheels = new List<GameObject>();

    #region METHODS

    private void Awake()
    {
        // Cached here in Awake so that Initialise, called from Start, can set centerOfMass on it.
        cachedRigid = this.rigidbody;

        // Scans only direct children, and the name match is case-sensitive, so a child named
        // "Wheel" or a nested wheel is not collected.
        foreach(Transform child in this.transform)
        {
            if(child.gameObject.name.Contains("wheel"))
            {
                this.wheels.Add(child.gameObject);
            }
        }
    }


    private void Start()
    {
        cachedTrans = transform;

        direction = cachedTrans.forward;

        // Only these four types get a random tint and only the Mini gets a swapped texture; other
        // types keep whatever Initialise assigns from materialList.
        if (type == Type.Hatchback || type == Type.Limo || type == Type.Estate || type == Type.WhiteVan)
        {
            StartCoroutine(SetVehicleColour());
        }
        else if(type == Type.Mini)
        {
            StartCoroutine(SetVehicleTexture());
        }

        Initialise();
    }

    private IEnumerator SetVehicleTexture()
    {
        // The coroutine pauses here until the next frame, while Initialise runs in the meantime,
        // so a texture set below lands on the material Initialise may have just picked.
        yield return null;

        int random = UnityEngine.Random.Range(0, 2);

        // Random.Range(0, 2) with integers returns 0 or 1, so the green and blue variants are
        // equally likely.
        this.renderer.material.mainTexture = (Texture)Resources.Load("Vehicles/AlternateTextures/miniDiffuse" + (random == 0 ? "Green" : "Blue"));
    }

    private IEnumerator SetVehicleColour()
    {
        yield return null;

        // Needs a VehicleColours component with a non-empty list on every vehicle of the tinted
        // types.
        this.renderer.material.color = this.GetComponent<VehicleColours>().colours[Random.Range(0, GetComponent<VehicleColours>().colours.Count)];
    }

    protected virtual void Initialise()
    {
        cachedTrans = transform;

        if (materialList.Length > 0)
        {
            renderer.material = materialList[UnityEngine.Random.Range(0, materialList.Length)];
        }

        isGoingForGreen = false;

        indicatorFlasher = gameObject.GetComponent<IndicatorFlasher>();

        // Each vehicle asks the game manager for one alarm sound and loads its clip now, so
        // PlayAlarm only has to play it.
        alarmSound = GameManager.Instance.GetAlarm();

        audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.clip = GameManager.Instance.GetAudioClip(alarmSound);
        }

        if(customMusic != null)
        {
            // The shared customTune flag lets at most one vehicle start custom music at a time;
            // the first winner sets it and later vehicles skip this block.
            if (!GameManager.Instance.customTune)
            {
                if (laneIndex != 0)
                {
                    // Values 61 to 100 pass, which is 40 of the 101 possible values, so a vehicle
                    // outside lane 0 starts the music a little under 40% of the time.
                    int random = Random.Range(0, 101);

                    if (random > 60)
                    {
                        GameManager.Instance.customTune = true;
                        customAudioPlaying = true;
                        AS_custom = this.gameObject.AddComponent<AudioSource>();
                        AS_custom.clip = this.customMusic;

                        // The ice-cream van's tune does not loop; Update instead replays it after
                        // a two-second pause through WaitToPlayCustom.
                        if (this.type != Type.IceCreamVan)
                        {
                            AS_custom.loop = true;
                        }

                        AS_custom.volume = 0.1f;
                        AS_custom.Play();
                        this.GetComponentInChildren<ParticleSystem>().Play();
                    }
                }
            }
        }

        // The spawn position is recorded after the look is set, at the transform's position when
        // Start runs.
        spawn = this.transform.position;

        if (centerOfGravityOffset != 0f)
        {
            float offset = 0f;

            if (GetComponent<BoxCollider>() != null)
            {
                offset = GetComponent<BoxCollider>().center.y;
            }

            cachedRigid.centerOfMass = new Vector3(0f, centerOfGravityOffset + offset, 0f);
        }
    }


    void Update()
    {
        #region CRASHED

        if (crashed)
        {
            // Tanks skip every damage effect but still keep a steam object positioned if one
            // exists.
            if (type != Type.Tank)
            {
                // The flames check is separate from the steam and smoke branch, so from 75% of the
                // threshold upward a vehicle shows both flames and smoke.
                if (damage >= explosionDamageThreshold * 0.75f)
                {
                    AddFlames();

                    // reportedParked makes a burning parked car count once toward the mission,
                    // even though this branch runs every frame.
                    if (isParked && !reportedParked)
                    {
                        reportedParked = true;
                        MissionSystem.IncrementProgression("BLOW_PARKED", 1);
                    }
                }

                if (damage <= explosionDamageThreshold * 0.5f)
                {
                    AddSteam();
                }

                else
                {
                    AddSmoke();
                }

            }

            if (steam != null)
            {
                // Keeps the steam or smoke object over the front bumper, 2.5 units up, and reuses
                // the stop-gap-inclusive front length.
                steam.transform.position = cachedTrans.position
                    + cachedTrans.up * 2.5f
                    + cachedTrans.forward * GetHalfLength(true);
            }
        }

        #endregion


        #region CUSTOM AUDIO

        if (customAudioPlaying)
        {
            if (GameManager.Instance.GameOver == false)
            {
                // Pausing mutes the music rather than stopping it; the volume is recomputed on the
                // first unpaused frame.
                if (GameNav.Instance.IsPaused == true)
                {
                    if (AS_custom.volume > 0f)
                    {
                        AS_custom.volume = 0f;
                    }
                }
                else {
                    if (type != Type.IceCreamVan)
                    {
                        if (AS_custom.isPlaying == false)
                        {
                            AS_custom.Play();
                        }
                    }
                    else
                    {
                        if (AS_custom.isPlaying == false)
                        {
                            // customAudioDelaying stops a new coroutine from starting every frame
                            // while the two-second wait is pending.
                            if (customAudioDelaying == false)
                            {
                                customAudioDelaying = true;
                                StartCoroutine(WaitToPlayCustom());
                            }
                        }
                    }

                    // Volume fades with distance along z, with a shorter reach ahead of the origin
                    // (z > 0) than behind it.
                    int maxDist = cachedTrans.position.z > 0f ? 60 : 125;
                    float volumeDampener = 3f;

                    if (type == Type.SportsCar)
                    {
                        volumeDampener = 2f;
                    }

                    // Worked example: at z = 30 it is |1 - 30/60| / 3 ≈ 0.17; at z = -50 it is |1
                    // - 50/125| / 3 = 0.2; a sports car divides by 2 instead of 3.
                    AS_custom.volume = Mathf.Abs(1 - Mathf.Abs(cachedTrans.position.z) / maxDist) / volumeDampener;
                }
            }
            else
            {
                if (AS_custom.volume > 0f)
                {
                    AS_custom.volume = 0f;
                    this.GetComponentInChildren<ParticleSystem>().Stop();
                }
            }
        }

        #endregion

        // Once the vehicle leaves lane control, which happens on a crash, its shadow object is
        // hidden.
        if (!isUnderLaneControl && shadow.active)
        {
            shadow.active = false;
        }

        // A playing alarm is cut after three seconds, or sooner once damage passes half the
        // explosion threshold.
        if (audioSource != null && alarmStartTime != 0 && audioSource.isPlaying)
        {
            if (Time.timeSinceLevelLoad - alarmStartTime > 3)
            {
                audioSource.Stop();
            }

            if (damage > explosionDamageThreshold * 0.5f)
            {
                audioSource.Stop();
            }
        }
    }

    public void ForceBehaviour()
    {
        // Each vehicle triggers its special reaction only once, even across repeated crashes.
        if (behaviourForced == false)
        {
            behaviourForced = true;

            switch (type)
            {
                case Type.Digger:
                    this.GetComponentInChildren<DiggerController>().Hit();
                    break;
                case Type.FireworksTruck:
                    this.GetComponent<FireworksTruckController>().Hit();
                    break;
                case Type.JetCar:
                    // The jet car's collider is resized before its controller reacts, giving the
                    // hit a larger body to collide with.
                    this.GetComponent<BoxCollider>().size = new Vector3(1.5f, 3f, 17.5f);
                    this.GetComponent<JetcarController>().Hit();
                    break;
                case Type.IceCreamVan:
                    this.GetComponent<IceCreamController>().Hit();
                    break;
                case Type.CementMixer:
                    // The cement mixer's collider keeps its length but takes a new width, height
                    // and raised centre before its controller reacts.
                    BoxCollider bc = this.GetComponent<BoxCollider>();
                    bc.size = new Vector3(6.5f, 6.7f, bc.size.z);
                    bc.center = new Vector3(0f, 3.15f, 0f);
                    this.GetComponent<CementMixerController>().Hit();
                    break;
            }
        }
    }

    /*
     * Method(s) used to cause damage when two vehicles collide
     * 
     * This collision logic only goes one way.
     * Whichever vehicle spotted the error in the first instance
     * will be the one at fault. 
     */

    public void OnCollisionEnter(Collision other)
    {
        #region VEHICLE COLLIDE

        // Any object tagged Vehicle must carry a VehicleController, because its lane index is read
        // without a null check.
        if (other.gameObject.tag == "Vehicle")
        {
            // Same-lane contacts such as rear-ending are ignored until the game is over; after
            // that, every vehicle contact counts as a crash.
            if (other.gameObject.GetComponent<VehicleController>().laneIndex != laneIndex
                || GameManager.Instance.GameOver == true)
            {

                if (GameManager.Instance.TrafficJam && !GameManager.Instance.JamFinished)
                {
                    // This return leaves the whole handler, so during an unfinished traffic jam
                    // such a collision adds no damage or score either.
                    return;
                }

                // Apply sparks to represent a crash
                foreach (ContactPoint contact in other.contacts)
                {
                    SpecialEffectsManager.Instance.AddSpark(gameObject, contact.point);
                }

                #region PLAYER CRASH

                // The crashed flag makes the cash payout and ForceBehaviour happen only on the
                // first crash, while later crashes still spark, push and play sounds.
                if (!crashed)
                {
                    crashed = true;
                    GameManager.Instance.iCashEarned += playValue;
                    ForceBehaviour();
                }

                if (type == Type.Tank)
                {
                    TankVengence tv = GetComponent<TankVengence>();
                    if (tv)
                    {
                        tv.SetTarget(other.gameObject.transform);
                    }
                }
                else if (type == Type.Transporter)
                {
                    GetComponent<TransporterController>().Hit();
                }
                if (isUnderLaneControl)
                {
                    MissionController.Instance.CarCrash(type);
                }
                // Clearing lane control after the mission report means each vehicle reports its
                // crash to MissionController only once.
                isUnderLaneControl = false;

                if (!collisionLocationUpdated)
                {
                    collisionLocationUpdated = true;
                    CameraManager.Instance.CollisionObjects.Add(gameObject);
                }

                if (other.gameObject.tag == "Vehicle" && other.contacts.Length >= 1 && cachedRigid != null)
                {
                    // Example: mass 100 and relative speed 20 give 0.1 × 10 × a random value from
                    // 10 to 20, an upward push of 10 to 20 at the first contact.
                    float forceMultiplier = 0.1F * Mathf.Sqrt(cachedRigid.mass) * Random.Range(0.5F * other.relativeVelocity.magnitude, other.relativeVelocity.magnitude);
                    cachedRigid.AddForceAtPosition(Vector3.up * forceMultiplier, other.contacts[0].point);
                }

                    // Only the crash that ends the game sends the analytics event; GameOver stays
                    // true afterwards, so later crashes skip it.
                    if (!GameManager.Instance.GameOver)
                    {
                        NPFlurryController.ReportPieChartEvent("Gameplay Gameover", "Crashed", type.ToString());

                        if (GameManager.Instance != null)
                        {
                            GameManager.Instance.GameOver = true;
                        }
                    }
                GameManager.Instance.PlayCrash(other.relativeVelocity.magnitude);

                if (isAlarmOn)
                {
                    FlashIndicators();
                    PlayAlarm();
                }

                #endregion
            }
        }
        #endregion


        #region PROP CRASH

        // Ground contacts leave the strength at zero, so they add no damage but still pass through
        // the scoring below.
        float crashStrength = 0f;

        if(other.gameObject.tag != "Ground")
        {
            // Example: a relative speed of 20 and own speed of 10 give 15, cut to 1.5 unless the
            // tapsplosion powerup is active.
            crashStrength = (other.relativeVelocity.magnitude + cachedRigid.velocity.magnitude) / 2f;

            if (PowerupManager.Instance.tapsplosionInEffect == 0)
            {
                crashStrength /= 10f;
            }
        }

        if(GameManager.Instance.GameOver == true)
        {
            // Damage builds only after the game is over, which includes the collision that set
            // GameOver in the block above.
            damage += crashStrength;

            if (damage >= explosionDamageThreshold)
            {
                // A vehicle explodes only once, and only if it has crashed itself, not just been
                // hit as a prop.
                if (hasExploded == false && crashed == true)
                {
                    MakeItExplode(false, percentageToExplode);
                }
            }
            else
            {
                // A traffic jam halves only the awarded score; the damage already added above is
                // unchanged.
                if(GameManager.Instance.TrafficJam == true)
                {
                    crashStrength /= 2f;
                }

                GameManager.Instance.AwardDamage(crashStrength * damageScoreMultiplier);
            }
        }
    }

        #endregion

    /// <summary>
    /// With ignoreTime set, both delay bounds passed to Detonate are zero; otherwise they come from
    /// this vehicle's minimum and maximum times.
    /// </summary>
    public void MakeItExplode(bool ignoreTime, int explosionPercent)
    {
        hasExploded = true;
        RandomExplosion re = gameObject.AddComponent<RandomExplosion>();
        if (re != null)
        {
            switch (explosionType)
            {
                case ExplosionType.Small:
                    re.Detonate(RandomExplosion.ExplosionType.Small, cachedTrans.position, ignoreTime ? 0f : this.minimumTimeToExplode, ignoreTime ? 0f : this.maximumTimeToExplode, explosionPercent, force, radius, true, false);
                    break;
                case ExplosionType.Large:
                    re.Detonate(RandomExplosion.ExplosionType.Large, cachedTrans.position, ignoreTime ? 0f : this.minimumTimeToExplode, ignoreTime ? 0f : this.maximumTimeToExplode, explosionPercent, force, radius, true, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Call once per frame; lastPosition keeps the previous value so callers can see the step, for
    /// example speed 10 at 0.02 s moves 0.2.
    /// </summary>
    public void UpdatePosition()
    {
        lastPosition = position;
        position += currentSpeed * Time.deltaTime;
    }

    #region EFFECTS

    // Add the gameObject for fire, or make it visible
    private void AddFlames()
    {
        // isOnFire keeps Update from creating a new fire every frame.
        if (isOnFire == false)
        {
            isOnFire = true;
            SpecialEffectsManager.Instance.AddFlames(gameObject);
        }
    }

    private void AddSteam()
    {
        if (!isSteaming)
        {
            isSteaming = true;
            steam = SpecialEffectsManager.Instance.CreateSteam(gameObject);
        }
    }

    private void AddSmoke()
    {
        if (!isSmoking)
        {
            isSmoking = true;
            // Smoke replaces the steam object, and the same steam field then tracks the smoke so
            // Update keeps moving it.
            Destroy(steam);
            steam = SpecialEffectsManager.Instance.CreateVehicleSmoke(gameObject);
        }
    }

    private void FlashIndicators()
    {
        if (indicatorFlasher == null) return;

        indicatorFlasher.FlashIndicators();
    }

    public bool AlarmOn
    {
        get { return isAlarmOn; }
        set { isAlarmOn = value; }
    }

    #endregion


    #region AUDIO

    /// <summary>
    /// The alarm starts only the first time it is called, at volume 0.15, and the start time is
    /// recorded so Update can cut it after three seconds.
    /// </summary>
    private void PlayAlarm()
    {
        if (audioSource != null)
        {
            if (alarmStartTime == 0)
            {
                audioSource.volume = 0.15f;
                audioSource.Play();
                alarmStartTime = Time.timeSinceLevelLoad;
            }
        }
    }

    #endregion

    //Returns the length in Z from the centroid to the front or rear bumper (when looking down the Z axis)
    public float GetHalfLength(bool frontHalf)
    {
        // Needs a BoxCollider; its half-length is shifted by the collider centre so front and rear
        // lengths differ when the box is off-centre.
        BoxCollider c = GetComponent<BoxCollider>();
        float length = c.extents.z;
        if (frontHalf)
        {
            length += stopGapFront;
            length += c.center.z;
        }
        else
        {
            length -= c.center.z;
            length += stopGapBehind;
        }

        // Example: extents 2, centre 0.5 and front gap 1 give 3.5 before scaling; the rear gives 2
        // - 0.5 plus the rear gap.
        length *= this.transform.localScale.z;

        return length;
    }

    public void DestroyVehicle()
    {
        // Setting damage to the threshold puts Update's effect tiers at flames and smoke, and any
        // later crash goes straight to the explosion check.
        this.damage = this.explosionDamageThreshold;

        if (type == Type.Tanker)
        {
            MissionController.Instance.Exploded_FuelTanker();
        }

        if (this.renderer)
        {
            this.renderer.material = this.materialDestroyed;

            if (type == Type.Digger)
            {
                this.GetComponentInChildren<DiggerController>().DestroyScoop(this.materialDestroyed);
            }
        }

        // The damage particle is parented to the vehicle so it moves with the wreck.
        GameObject damageParticle = Instantiate(SpecialEffectsManager.Instance.damageItems, this.transform.position, Quaternion.identity) as GameObject;
        damageParticle.transform.parent = this.transform;

        foreach(GameObject wheel in wheels)
        {
            int random = Random.Range(0, 101);

            // Values 76 to 100 hide the wheel, 25 of the 101 possible values; every other wheel
            // takes the destroyed material.
            if (random > 75)
            {
                wheel.active = false;
            }
            else
            {
                wheel.renderer.material = this.materialWheelDestroyed;
            }
        }

        if (indicatorFlasher != null)
        {
            indicatorFlasher.ShowLights(indicatorFlasher.indicatorLights, false);
        }

        if (type == Type.Emergency)
        {
            // Emergency vehicles must carry an EmergencyLightFlasher; its lights are turned off
            // before the component is removed.
            EmergencyLightFlasher elf = GetComponent<EmergencyLightFlasher>();
            elf.StopLights();
            Destroy(elf);
        }
    }

    private IEnumerator WaitToPlayCustom()
    {
        // After two seconds the flag clears and the tune restarts; if the game is paused
        // meanwhile, it plays muted.
        yield return new WaitForSeconds(2f);

        customAudioDelaying = false;
        AS_custom.Play();
    }

    #endregion
}

/*
 * Drives the jet car's two tanks. Their flames pulse with speed every frame, and a hit detaches
 * the tanks, shakes them, fires them forward and blows them up one after the other. Start may
 * claim the game manager's single custom-tune flag and play a looping track; its pitch follows
 * speed and its volume fades with distance along z. Hit, BreakOff, FIRE and EXPLODE each start the
 * next coroutine, and Update reads the shake flag that FIRE sets and clears.
 */
using UnityEngine;
using System.Collections;

public class JetcarController : MonoBehaviour {

	[SerializeField] private Transform trans_leftFlame;
	[SerializeField] private Transform trans_rightFlame;
	[SerializeField] private GameObject go_leftTank;
	[SerializeField] private GameObject go_rightTank;
	VehicleController vc;
	private Transform cachedTrans;
    public GameObject GO_AudioSource;
	private Rigidbody rigid_left, rigid_right;
    private AudioSource AS_loop;

    public bool playingLoop;

    enum Pulsate { Up, Down };
    Pulsate pulse = Pulsate.Down;
    bool shake = false;
    float shakeMagnitude = 0.02f;

	void Awake() {
		vc = GetComponent<VehicleController>();

		cachedTrans = transform;

        AS_loop = GO_AudioSource.GetComponent<AudioSource>();
	}

	void Start() {
        int tuneRoll = Random.Range(0, 20);

        // A roll of 0 to 19 below 8 gives a 40% chance. It counts only if no vehicle has claimed
        // the custom tune yet and this car is not in lane 0. Setting the flag at once stops later
        // jetcars from also playing.
        if (tuneRoll < 8 && !GameManager.Instance.customTune && vc.laneIndex != 0) {
            GameManager.Instance.customTune = true;

            AS_loop.Play();
            playingLoop = true;
        }
	}

	public void Hit() {
		StartCoroutine(BreakOff(0.5f));
    }

    IEnumerator BreakOff(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		go_leftTank.transform.parent = null;
		go_rightTank.transform.parent = null;

		rigid_left = go_leftTank.AddComponent<Rigidbody>();
		rigid_right = go_rightTank.AddComponent<Rigidbody>();

		rigid_left.mass = rigid_right.mass = 10.0f;

		StartCoroutine(FIRE());
	}

    IEnumerator FIRE() {
        shake = true;

        yield return new WaitForSeconds(1.0f);

        // Clears both this script's and the vehicle's playing flags, but only if the loop is still
        // playing.
        if (AS_loop.isPlaying) {
            AS_loop.Stop();
            vc.customAudioPlaying = false;
            playingLoop = false;
        }

        // The integer Random.Range gives each tank a force of 80000 to 119999. It is applied once,
        // along the tank's own forward axis, after the 1 s shake.
        rigid_left.AddForce(go_leftTank.transform.forward * Random.Range(80000, 120000));
        rigid_right.AddForce(go_rightTank.transform.forward * Random.Range(80000, 120000));

        shake = false;

        go_leftTank.GetComponent<AudioSource>().Play();

        // Plays the two launch sounds 0.1 s apart.
        yield return new WaitForSeconds(0.1f);

        go_rightTank.GetComponent<AudioSource>().Play();

        StartCoroutine(EXPLODE(Random.Range(0.5f, 1.0f)));
    }

    IEnumerator EXPLODE(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        RandomExplosion leftExplosion = go_leftTank.AddComponent<RandomExplosion>();
        RandomExplosion rightExplosion = go_rightTank.AddComponent<RandomExplosion>();

        // The left tank explodes and is destroyed first and the right one 0.25 s later; each waits
        // one frame between Detonate and Destroy.
        leftExplosion.Detonate(RandomExplosion.ExplosionType.Small, go_leftTank.transform.position, 0.0f, 0.0f, 100, 4000, 20, false, false);
        yield return null;
        Destroy(go_leftTank);

        yield return new WaitForSeconds(0.25f);

        rightExplosion.Detonate(RandomExplosion.ExplosionType.Small, go_rightTank.transform.position, 0.0f, 0.0f, 100, 4000, 20, false, false);
        yield return null;
        Destroy(go_rightTank);
    }

    void Update() {
        //Flame Animation
        if(go_leftTank != null) {
            // X scale swings between 0.75 and 0.95 and Y between 0.65 and 1.05. The frequency is
            // speed (at least 10) times a new random factor each frame, so the flame flickers
            // instead of pulsing smoothly.
            trans_leftFlame.localScale = new Vector3(0.85f + (Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10.0f) * Random.Range(0.1f, 0.2f))) * 0.1f),
                                                        0.85f + (Mathf.Sin(Time.time *(Mathf.Max(vc.currentSpeed, 10.0f) * Random.Range(0.2f, 0.4f))) * 0.2f),
                                                        trans_leftFlame.localScale.z);

            trans_leftFlame.RotateAroundLocal(Vector3.forward, (1 * Time.deltaTime * 0.2f));
        }
        if(go_rightTank != null) {
            trans_rightFlame.localScale = new Vector3(0.85f + (Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10.0f) * Random.Range(0.1f, 0.2f))) * 0.1f),
                                                        0.85f + (Mathf.Sin(Time.time *(Mathf.Max(vc.currentSpeed, 10.0f) * Random.Range(0.2f, 0.4f))) * 0.2f),
                                                        trans_rightFlame.localScale.z);

            trans_rightFlame.RotateAroundLocal(Vector3.forward, (1 * Time.deltaTime * 0.2f));
        }

        if (shake) {
            // Shake grows 1% per frame from 0.02. At 60 fps, over FIRE's 1 s it reaches about 0.02
            // × 1.01^60 ≈ 0.036, so the tanks jitter harder just before launch.
            shakeMagnitude *= 1.01f;

            go_leftTank.transform.rotation = Quaternion.Lerp(go_leftTank.transform.rotation, Random.rotation, shakeMagnitude);
            go_rightTank.transform.rotation = Quaternion.Lerp(go_rightTank.transform.rotation, Random.rotation, shakeMagnitude);
        } else {
            if(AS_loop.isPlaying) {
                // The target pitch is speed divided by 17, with a floor of 0.5; for example, speed
                // 34 gives 2.0.
                float newPitch = Mathf.Max(0.5f, (vc.currentSpeed / 17.0f));

                // Moves a fiftieth of the gap each frame, so going from 0.5 toward 2.0 the first
                // step is 0.03.
                pitch += (newPitch - pitch)/50.0f;

                AS_loop.pitch = pitch;

                // Fades over 60 units on the positive-z side and 125 on the negative side; at z =
                // 30, volume = (1 - 30/60) / 3 ≈ 0.167, and silent from the fade distance on.
                int fadeDistance = (cachedTrans.position.z > 0) ? 60 : 125;

                float volumeDivisor = 3.0f;

                AS_loop.volume = Mathf.Max(0.0f, 1.0f - Mathf.Abs(cachedTrans.position.z) / fadeDistance) / volumeDivisor;
            }
        }
    }

    /// <summary>
    /// Holds the smoothed pitch between frames; it starts at the same 0.5 floor as the target.
    /// </summary>
    float pitch = 0.5f;
}

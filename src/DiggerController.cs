/*
 * Swings the object up and back down once it is hit, then pauses and swings again until it has
 * used up its digs. Each swing rotates it about its local left axis for `time` seconds and then
 * back for the same time. Hit starts the cycle and counts as one dig. Update runs the Up/Down/None
 * state machine each frame. WaitToDig pauses that state machine by clearing the dig flag.
 */
using UnityEngine;
using System.Collections;

public class DiggerController : MonoBehaviour {

    public float speed, delay, time;
	private float rotationTimer;
	private Transform cachedTrans;
    public int maxDigs;
    private int digs;
    private bool dig;
    /// <summary>
    /// state starts at Up, the enum's default value, so the first swing after Hit goes up.
    /// </summary>
    enum State { Up, Down, None };
    private State state;

	void Start () {
		cachedTrans = transform;
        // Scales the swing time by a factor of 0.8 to 1.2 so that several diggers fall out of
        // step; speed stays the same, so the swing angle varies too.
        time *= Random.Range(0.8f, 1.2f);
    }

    public void Hit() {
        dig = true;
        // Each finished down swing adds another dig before it checks maxDigs. For example, with
        // maxDigs 3, Hit sets digs to 1, the swings move it to 2 and then 3, and the third swing
        // ends in None, so there are three swings.
        digs++;
    }

    public void DestroyScoop(Material destroyedMaterial) {
        renderer.material = destroyedMaterial;
    }

	void Update () {
        if (dig) {
            switch (state) {
                case State.Up: {
                        rotationTimer += Time.deltaTime;

                        if (rotationTimer < time) {
                            cachedTrans.RotateAroundLocal(Vector3.left, speed * Time.deltaTime);
                        } else {
                            rotationTimer = 0.0f;
                            state = State.Down;
                        }
                    } break;
                case State.Down: {
                    rotationTimer += Time.deltaTime;

                    if (rotationTimer < time) {
                        cachedTrans.RotateAroundLocal(Vector3.right, speed * Time.deltaTime);
                    } else {
                        if (digs < maxDigs) {
                            digs++;
                            rotationTimer = 0.0f;
                            state = State.Up;
                            // Starting the coroutine clears dig, so Update stays idle for `delay`
                            // seconds; the next up swing then begins from a zeroed timer.
                            StartCoroutine(WaitToDig(delay));
                        } else {
                            state = State.None;
                        }
                    }
                } break;
                case State.None: break;
            }
        }
	}

    IEnumerator WaitToDig(float waitTime) {
        dig = false;
        yield return new WaitForSeconds(waitTime);
        dig = true;
    }
}

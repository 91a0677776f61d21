/*
 * On hit, knocks the ball off the truck with a random force. The ball's sphere collider stays off
 * until the ball is more than 7 units from the truck.
 */
using UnityEngine;
using System.Collections;

public class IceCreamController : MonoBehaviour {

    public Rigidbody rigidBall;
    private Transform cachedTrans;
    private SphereCollider sc;

	// Use this for initialization
	void Start () {
        sc = GetComponentInChildren<SphereCollider>();
        sc.enabled = false;
        cachedTrans = transform;
    }

    public void Hit() {
        float power = Random.Range(1000, 4000);

        // A coin flip picks X from -1 to -0.5 or from 0.5 to 1, so the ball always goes sideways.
        // Y and Z are 0.5 to 1, so it also rises and moves forward. The integer Random.Range makes
        // power a whole number from 1000 to 3999.
        Vector3 forceDirection = new Vector3(Random.Range(0, 2) == 0 ? Random.Range(-1.0f, -0.5f) : Random.Range(0.5f, 1.0f),
            Random.Range(0.5f, 1.0f), 
            Random.Range(0.5f, 1.0f)
        );

        // The force acts 1 to 2.5 units behind the ball's centre along its forward axis and up to
        // 2 units above it, so off centre, which tends to spin the ball.
        Vector3 forcePoint = rigidBall.transform.position + (rigidBall.transform.forward * Random.Range(-1.0f, -2.5f)) + (rigidBall.transform.up * Random.Range(0.0f, 2.0f));

        rigidBall.isKinematic = false;
        rigidBall.AddForceAtPosition(forceDirection * power, forcePoint);

        StartCoroutine(EnableCollider(0.0f));
    }

    IEnumerator EnableCollider(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        // While the ball is within 7 units, a new coroutine rechecks the distance every 0.01 s.
        if (Vector3.Distance(rigidBall.transform.position, cachedTrans.position) > 7.0f) {
            sc.enabled = true;
        } else {
            StartCoroutine(EnableCollider(0.01f));
        }
    }


}

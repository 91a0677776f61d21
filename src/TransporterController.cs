/*
 * The first hit releases the kinematic cars on board one at a time and switches on the beam
 * objects. Each car is pushed forward relative to itself with a force proportional to the
 * transporter's speed at the moment of the hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransporterController : MonoBehaviour {

    public List<Rigidbody> transportedCars;
    public List<GameObject> transporterBeams;

    private bool hit;

    private float fireSpeed;

    void Start() {
        foreach(GameObject go in transporterBeams) {
            go.SetActive(false);
        }
    }

    public void Hit() {
        if(!hit) {
            hit = true;
            fireSpeed = this.GetComponent<VehicleController>().currentSpeed;

            for(int i = 0; i < transportedCars.Count; i++) {
                if(transportedCars[i].isKinematic) {
                    // The delay is the index divided by 10; for example, the fourth car (index 3)
                    // goes after 0.3 s. Cars that are already non-kinematic are skipped, but they
                    // still count toward the later cars' delays.
                    StartCoroutine(WaitToFire(transportedCars[i], i / 10.0f));
                }
            }

            foreach(GameObject go in transporterBeams) {
                go.SetActive(true);
            }
        }
    }

    IEnumerator WaitToFire(Rigidbody rigid, float waitTime) {
        yield return new WaitForSeconds(waitTime);

        rigid.isKinematic = false;
        // fireSpeed is taken once in Hit, so a speed of 20 gives every car a force of 6000.
        rigid.AddRelativeForce(Vector3.forward * (300 * fireSpeed));
    }
}

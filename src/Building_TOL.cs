/*
 * On the first call to Logic, triggers the camera event, counts one mission hit and blows every
 * listed brick away from a fixed point; later calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Building_TOL : MonoBehaviour {

    [SerializeField]
    private GameObject explosionPosition;
    [SerializeField]
    private List<Rigidbody> bricks;

    private bool hit;


    private bool update;
    public void Logic()
    {
        if (!hit)
        {
            hit = true;
            CameraManager.Instance.TOLSetOff();
            MissionSystem.IncrementProgression("HIT_TOWERLON", 1f);
            MissionController.Instance.BuildingsHit++;
            for (int i = 0; i < bricks.Count; i++)
            {
                // Force is mass times 3000, so a brick of mass 2 gets 6000 within a 500 unit
                // radius.
                bricks[i].AddExplosionForce(bricks[i].mass * 3000.0f, explosionPosition.transform.position,500.0f);
            }
        }
    }
}

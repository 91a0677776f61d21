/*
 * Holds the pod upright by resetting its up axis to world up every frame.
 */
using UnityEngine;

public class Building_LondonEye_Pod : MonoBehaviour
{

    private Transform cachedTrans;
    void Awake()
    {
        cachedTrans = transform;
    }
    void Update()
    {
        transform.up = Vector3.up;
    }
}

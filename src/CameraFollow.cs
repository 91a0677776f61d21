using UnityEngine;

public class CameraFollow : MonoBehaviour {

    [SerializeField]
	private GameObject target;

	private Camera camera;
	
    // Use this for initialization
	void Awake () {
        camera = GetComponent<Camera>();
	
	}
	
    // Update is called once per frame
	void Update () {
        if (camera.enabled) {
            Vector3 pos = target.transform.position;
            pos.z -= 20;
            // Looks at a point 20 units behind the target on z, not at the target itself.
            camera.transform.LookAt(pos);


            float nearDistance = 58;
            float dist = (camera.transform.position - target.transform.position).magnitude;

            // at 58 distance to car, fov is at 54
            // at 128 distance to car, fov is at 27

            float newFov = 54 - 27 * (dist - nearDistance) / (70);

            //y position is 55
            //at 128 position (X - 23)
            float newY = (55.38206f) - 23 * (dist - nearDistance) / (70);

            camera.fov = newFov;
            pos = camera.transform.position;
            pos.y = newY;


            camera.transform.position = pos;

        }
	}
}

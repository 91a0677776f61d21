/*
 * Chooses which camera in cameraList is live and aims it, using CameraManager state and the zone
 * letter the collision cube reports. SelectCamera checks matrix mode first, then landmark cameras
 * in a fixed priority, then zone cameras A to H, then the default camera. Each switch starts
 * WaitToChange, which locks further switches for a set time. Update drives selection only in
 * scenes whose name contains "Game" and only while GameManager reports GameOver. Every frame it
 * also orbits the matrix camera around its target, turns non-static cameras toward the cube, and
 * widens the default camera's field of view in wide mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

    /// <summary>
    /// Enum values index both cameraList and staticCameras. Entries after CamBattersea count on
    /// from 11, so CamH is 24 and both lists need 25 slots.
    /// </summary>
    public enum CameraId {
        CamDefault =0,
        CamA = 1,
        CamB =2,
        CamC = 3,
        CamD = 4,

        CamAWide = 5,
        CamBWide = 6,
        CamCWide = 7,
        CamDWide = 8,
        CamReallyWide = 9,

        CamMatrix = 10,

        CamBattersea = 11,
        CamPetrolStation,
        CamScaffolding,
        CamBigBen,
        CamTOL,
        CamNelsons,
        CamPalace,
        CamLondonEye,
        CamPicadilly,
        CamUnderground,
        CamE,
        CamF,
        CamG,
        CamH

    };

    /// <summary>
    /// Slots may be null; a landmark whose slot is null is skipped during selection.
    /// </summary>
    public List<Camera> cameraList;

    public GameObject collisionCube;
    private CollisionCube collisionCubeScript;

    public Camera currentCamera;
    private bool ableToChange = true;

    private float matrixAngle;

    private const int wideOffset = 4;
    private Transform cachedCubeTrans;

    /// <summary>
    /// Indexed by CameraId. It is true for CamReallyWide (9) and for ids 11 to 20 (the landmark
    /// cameras). Those cameras are never turned toward the cube.
    /// </summary>
    public bool[] staticCameras = new bool[] {
        false, 
        false, 
        false, 
        false, 
        false, 

        false,
        false,
        false,
        false,
        true,

        false,

        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,

        false,
        false,
        false,
        false
    };


    void OnDestroy()
    {
        // Restores time scale 1 and a 0.02 s physics step, so a changed time setting does not
        // outlive this controller.
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f;
    }
	// Use this for initialization
	void Awake () {
        // Slot 0 starts live and every other non-null slot starts disabled.
        currentCamera = cameraList[0];

        for (int i = 1; i < cameraList.Count; i++) {
            if (cameraList[i] != null) {
                cameraList[i].enabled = false;
            }
        }
	}

    void Start () {
        CameraManager.Instance.Controller = this;

        cachedCubeTrans = collisionCube.transform;
        // The cube stays active as the aim point but is hidden from view.
        collisionCube.renderer.enabled = false;
        collisionCubeScript = collisionCube.GetComponent<CollisionCube>();
        // Reset runs after this controller has registered and the cube script is cached.
        CameraManager.Instance.Reset();
    }

    private void SelectCamera(bool force) {

        // Selection runs only when GameOver is true; at any other time it returns without changing
        // anything.
        if (!GameManager.Instance.GameOver) {
            return;
        }

        int offset = 0;
        float wideTimeOffset = 0.0f;

        if (CameraManager.Instance.IsMatrixMode()) {
            //Set angle player was at before matrix started
            Camera lastCamera = currentCamera;
            // The orbit starting angle is taken from the previous camera's yaw only when
            // SetActiveCamera returns true.
            if (CameraManager.Instance.SetActiveCamera((int)CameraId.CamMatrix)) {
                matrixAngle = lastCamera.transform.eulerAngles.y;
            }
            // Matrix mode skips both the lock and the landmark checks entirely.
            return;
        }


        //wide is not a separate bool or it will break, kind of hacky but what can you do
        if (CameraManager.Instance.IsWideAngle()) {
            // Wide mode lengthens the zone lock from 1.5 s to 2.16 s; the default camera's 0.75 s
            // lock is unchanged.
            wideTimeOffset = 0.66f;
        }

        // force bypasses a lock that WaitToChange has not yet released.
        if (ableToChange || force) {

            

            //Must be first camera
            if (CameraManager.Instance.IsScaffolding() && cameraList[(int)CameraId.CamScaffolding] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamScaffolding);
            }

            else if (CameraManager.Instance.IsPetrolStation() && cameraList[(int)CameraId.CamPetrolStation] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamPetrolStation);
            }
            else if(CameraManager.Instance.IsTOL() && cameraList[(int)CameraId.CamTOL] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamTOL);
            }
            else if (CameraManager.Instance.IsBigBen() && cameraList[(int)CameraId.CamBigBen] != null) {
                StartCoroutine(WaitToChange(2.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamBigBen);
            }
            else if (CameraManager.Instance.IsNelsons() && cameraList[(int)CameraId.CamNelsons] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamNelsons);
            }
            else if (CameraManager.Instance.IsPalace() && cameraList[(int)CameraId.CamPalace] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamPalace);
            }
            else if (CameraManager.Instance.IsBattersea() && cameraList[(int)CameraId.CamBattersea] != null) {
                StartCoroutine(WaitToChange(2.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamBattersea);
            }else if (CameraManager.Instance.IsUnderground() && cameraList[(int)CameraId.CamUnderground] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamUnderground);
            }

            else if (CameraManager.Instance.IsLondonEye() && cameraList[(int)CameraId.CamLondonEye] != null) {
                StartCoroutine(WaitToChange(2.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamLondonEye);
            }
            else if (CameraManager.Instance.IsPicadilly() && cameraList[(int)CameraId.CamPicadilly] != null) {
                StartCoroutine(WaitToChange(1.0f));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamPicadilly);
            }

            else if (collisionCubeScript.currentlyIn == "A") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamA + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "B") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamB + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "C") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamC + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "D") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamD + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "E") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamE);
                SnapCamera();
            } else if (collisionCubeScript.currentlyIn == "F") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamF);
                SnapCamera();
            } else if (collisionCubeScript.currentlyIn == "G") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamG);
                SnapCamera();
            } else if (collisionCubeScript.currentlyIn == "H") {
                StartCoroutine(WaitToChange(1.5f + wideTimeOffset));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamH );
                SnapCamera();
            } 
            else {
                // No zone matched, so the default camera is used with a shorter lock.
                StartCoroutine(WaitToChange(0.75f ));
                CameraManager.Instance.SetActiveCamera((int)CameraId.CamDefault);
                SnapCamera();
            }
        }

    }

    private System.Collections.IEnumerator WaitToChange(float time) {
        // Holds off switching for the given time; it is cleared only when the wait ends.
        ableToChange = false;
        yield return new WaitForSeconds(time);
        ableToChange = true;
    }

	// Update is called once per frame
	void Update () {
	    if (Application.loadedLevelName.Contains("Game")) {

            if (!GameManager.Instance.GameOver) {
                return;
            }

            //Allow the camera to update
            if (CameraManager.Instance.IsMatrixMode() && CameraManager.Instance.MatrixModeUpdate()) {
                ableToChange = true;
            }

            bool force = false;

            if (CameraManager.Instance.IsBattersea() && !CameraManager.Instance.IsMatrixMode()) {
                // At Battersea, outside matrix mode, selection runs every frame whatever the lock.
                force = true;
            }

            if (ableToChange || force || CameraManager.Instance.IsMatrixMode()) {
                SelectCamera(force);
            }

            //For matrix mode, make camera rotate around object info player
            if (CameraManager.Instance.IsMatrixMode()) {
                GameObject car = CameraManager.Instance.MatrixModeObject();

                //Move 500 degrees a second around vehicle
                matrixAngle += Time.deltaTime * CameraManager.matrixCamAngleSpeed;

                // Places the camera on a circle around the car, at the given height. Angle 0 puts
                // it at +z radius; angle 90 puts it at (radius, height, 0).
                Vector3 offset = new Vector3(Mathf.Sin(matrixAngle * Mathf.Deg2Rad) * CameraManager.matrixCamRadius, CameraManager.matrixCamHeight, Mathf.Cos(matrixAngle * Mathf.Deg2Rad) * CameraManager.matrixCamRadius);

                Camera cam = cameraList[(int)CameraId.CamMatrix];
                if (cam != null) {
                    cam.transform.position = car.transform.position  + offset;
                    cam.transform.LookAt(car.transform.position);
                }

            }

            // currentCameraId must lie within 0 to 24. Non-static cameras turn toward the cube by
            // at most 15 degrees per second.
            if (!staticCameras[CameraManager.Instance.currentCameraId]) {
                // When the game is paused, the camera does not turn.
                if (Time.timeScale > 0.0f) {
                    cachedCubeTrans = collisionCube.transform;

                    //Camera along vector between camera and cube module
                    if (cachedCubeTrans.position != currentCamera.transform.position) {
                        //Look towards it
                         Quaternion lookRotation = Quaternion.LookRotation(cachedCubeTrans.position - currentCamera.transform.position);

                         // The equality check avoids LookRotation on a zero vector when the camera
                         // sits exactly on the cube.
                         currentCamera.transform.rotation = Quaternion.RotateTowards(currentCamera.transform.rotation, lookRotation, 15.0f * Time.deltaTime);
                    }
                }
            }

            if (CameraManager.Instance.IsWideAngle()) {
                // Closes a deltaTime fraction of the gap each frame: 60 at dt 0.02 becomes 60.5.
                cameraList[(int)CameraId.CamDefault].fov = Mathf.Lerp(cameraList[(int)CameraId.CamDefault].fov, 85, Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Used right after each zone and default switch, to aim instantly instead of turning over
    /// time. Static cameras keep their set rotation.
    /// </summary>
    private void SnapCamera() {
        if (!staticCameras[CameraManager.Instance.currentCameraId]) {
            Quaternion lookRotation = Quaternion.LookRotation(cachedCubeTrans.position - currentCamera.transform.position);
            currentCamera.transform.rotation =  lookRotation;
        }
    }
}

/*
 * Singleton that keeps the state for one CameraController. It switches which camera in the
 * controller's list is enabled, and it moves the controller's collision cube to a weighted centre
 * of the tracked collision objects. From the area those objects span it sets the wide-angle flags.
 * Each landmark SetOff call records a start time, and the matching Is query compares it with a
 * fixed window. A one-shot slow-motion mode scales global time until MatrixModeUpdate ends it.
 * Controller must be assigned before any method that reaches through it is called, and Reset
 * clears the flags, start times and slow-motion one-shot between runs.
 */
using System.Collections.Generic;
using UnityEngine;
using DallaVo;

public sealed class CameraManager : DallaVo.SingletonBase<CameraManager>
{
	/// <summary>
	/// Kept non-public because SingletonBase builds the single instance through a non-public
	/// constructor found by reflection; reach it through CameraManager.Instance.
	/// </summary>
	CameraManager() {}
	
	/// <summary>
	/// Sentinel for an unset start time: elapsed time then reads at least 10 seconds, longer than
	/// every window the Is checks use (7 at most), so an unset landmark never reads as active.
	/// </summary>
	const double INIT_CAM_TIME = -10;
	
	// Matrix Mode
	public const float matrixCamSpeed = 0.15f;
	/// <summary>
	/// Measured in scaled time, because Time.deltaTime is scaled; at timeScale 0.15 this lasts
	/// about 0.4 / 0.15 ≈ 2.7 real seconds.
	/// </summary>
	public const float matrixCamTime = 0.4f;
	public const float matrixCamRadius = 20f;
	public const float matrixCamHeight = 7f;
	public const float matrixCamAngleSpeed = 500f;
	
	CameraController controller;
	
	/// <summary>
	/// Positions of these objects feed UpdateAverageCollisionLocation; callers fill the list
	/// through CollisionObjects, and null entries are dropped one per update.
	/// </summary>
	List<GameObject> collisionObjects = new List<GameObject>();
	
	float interestArea = 0f;
	
	/// <summary>
	/// Becomes true once the spanned area exceeds 5000 and, unlike useReallyWide, is only cleared
	/// by Reset.
	/// </summary>
	bool useWide = false;
	bool useReallyWide = false;
	
	/// <summary>
	/// PetrolSetOff counts pumps here and opens the petrol window only from the second one.
	/// </summary>
	int pumpsSetOff = 0;
	
	bool matrixModeOn = false;
	GameObject matrixObject;
	float matrixModeTime = 0f;	
	/// <summary>
	/// Blocks a second slow-motion run until Reset.
	/// </summary>
	bool matrixModeDone = false;
	
	// crash happens?
	public bool somethingToSee = false;
	
	// The currently active camera
	public int currentCameraId = 0;
	
	// Cutscene stuff
	double useScaffoldingStart = INIT_CAM_TIME;
	double usePetrolStationStart = INIT_CAM_TIME;
	double useBigBenStart = INIT_CAM_TIME;
	double useTOLStart = INIT_CAM_TIME;
	double usePalaceStart = INIT_CAM_TIME;
	double useNelsonsStart = INIT_CAM_TIME;
	double useBatterseaStart = INIT_CAM_TIME;
	double useLondonEyeStart = INIT_CAM_TIME;
	double usePicadillyStart = INIT_CAM_TIME;
	double useUndergroundStart = INIT_CAM_TIME;
	
	// Shaking
	private CameraShake shake;
	
	public void AnimateMenu() {
		// Needs the current camera to have a parent that carries an Animation component.
		controller.currentCamera.transform.parent.GetComponent<Animation>().Play();
	}
	
	public CameraController Controller {
		get { return controller; }
		set { controller = value; }
	}
	public List<GameObject> CollisionObjects {
		get { return collisionObjects; }
	}
	
	// Reset
	public void Reset()
	{
		useWide = false;
		useReallyWide = false;
		
		// Returning every landmark to the sentinel lets its SetOff call record a new start time.
		useScaffoldingStart = usePetrolStationStart = useBatterseaStart = useBigBenStart = useTOLStart = usePalaceStart = useNelsonsStart = useLondonEyeStart = usePicadillyStart = useUndergroundStart = INIT_CAM_TIME;
		
		somethingToSee = false;
		
		pumpsSetOff = 0;
			
		// matrixModeOn, collisionObjects and the active camera are left as they are.
		matrixModeDone = false;
	}
	// Set active camera, returns false if the camera is already active
	public bool SetActiveCamera(int index)
	{
		// If the index is already active...
		if (controller.cameraList[index].enabled == true)
		{
			// ... fail the change
			return false;
		}
		
		// Find valid cameras and disable them
		for (int i = 0; i < controller.cameraList.Count; i++)
		{
			// Disable the other cameras
			if (i != index)
			{
				// Only cameras that are currently enabled are switched off, and their
				// CameraSceneEnabler renderers are turned back on.
				if (controller.cameraList[i] != null && controller.cameraList[i].enabled == true)
				{
					controller.cameraList[i].enabled = false;

					CameraSceneEnabler enabler = controller.cameraList[i].GetComponent<CameraSceneEnabler>();
					
					if(enabler != null)
						enabler.SetEnable(true);
				}
			}
			// Enable the index we want
			else
			{
				// The chosen camera's own CameraSceneEnabler renderers are hidden, and its
				// CameraShake is cached for Shake and RapidReturn.
				controller.cameraList[i].enabled = true;
				controller.currentCamera = controller.cameraList[i];
				currentCameraId = index;
				
				CameraSceneEnabler enabler = controller.cameraList[i].GetComponent<CameraSceneEnabler>();
				
				if(enabler != null)
					enabler.SetEnable(false);
				
				shake = controller.currentCamera.GetComponent<CameraShake>();
			}
		}
		
		return true;
	}
	
	// Update the average position
	public void UpdateAverageCollisionLocation() {
		Vector3 averagePosition = Vector3.zero;
		// Extents start at zero, so the box always includes the origin; e.g. positions at x 10 and
		// 20 with z 5 give an area of (20 - 0) * (5 - 0) = 100.
		Vector3 minExtent = Vector3.zero;
		Vector3 maxExtent = Vector3.zero;
		maxExtent.y = 1f;
		
		// Cleared on each call and set again only by an exploding or targeting vehicle below.
		somethingToSee = false;
		
		// Check against the array of game objects
		if (collisionObjects.Count > 0) {
			float weighting = 0f;

			for (int i=0; i < collisionObjects.Count; i++) {
				// If this item is actually null...? delete one
				if(collisionObjects[i]==null){
					
					collisionObjects.RemoveAt(i);
					
					// Returning here skips the rest of this update, so the cube stays where it was
					// and somethingToSee stays false; each call removes at most one null entry.
					return;
					
				}
				
				Vector3 pos = collisionObjects[i].transform.position;
				// Base weight. The additions below rank targeting and exploding vehicles far above
				// burning or damaged ones; e.g. an undamaged car at x 0 (0.25) and a damaged one
				// at x 10 (1.0) average to x 10 / 1.25 = 8.
				float weight = 0.25f;
				
				VehicleController control = collisionObjects[i].GetComponent<VehicleController>();
				
				// If the vehicle is damaged, add more weight to it
				if (control) {
					if (control.damage > 0f) {
						weight += 0.75f;
					}
					
					// If it's going to explode, play it
					RandomExplosion explode = control.gameObject.GetComponent<RandomExplosion>();
					
					if(explode!=null && explode.SetToExplode()){
						weight += 100f;
						
						somethingToSee = true;
					}
					
					if (control.isOnFire) {
						weight += 5f;
					}
					
					// if it's a target, put cam on that
					TankVengence tank = control.gameObject.GetComponent<TankVengence>();
					
					if(tank!=null && tank.IsTargetting()){
						
						weight += 200f;
						
						if(tank.target){
							// The target joins with weight 150, matched by the 150 added to weight.
							// E.g. an undamaged targeting vehicle weighs 0.25 + 200 + 150 =
							// 350.25, of which 150 sits on the target position and the rest on the
							// vehicle's.
							averagePosition += (tank.target.position - pos) * 150f;
							weight += 150f;
						}
						
						somethingToSee = true;
					}
				}
				
				// Add it up
				averagePosition += pos * weight;
				
				// Check the extremes
				if (pos.x < minExtent.x) {
					minExtent.x = pos.x;
				}
				if (pos.z < minExtent.z) {
					minExtent.z = pos.z;
				}
				if (pos.x > maxExtent.x) {
					maxExtent.x = pos.x;
				}
				if (pos.z > maxExtent.z) {
					maxExtent.z = pos.z;
				}

				// Increase the weighting
				weighting += weight;
			}
			
			// Calculate the averagePosition
			averagePosition /= weighting;
			
			// Calculate the interest area
			interestArea = (maxExtent.x - minExtent.x) * (maxExtent.z - minExtent.z);
			
			// Thresholds are in square world units: above 11000 is really wide and above 5000 is
			// wide; e.g. a 100 by 60 spread (6000) is wide only.
			useReallyWide = (interestArea > (110 * 100));

			// Determine wide angle
			if (interestArea > (50 * 100)) {
				useWide = true;	
			}
		}
		else {
			// With nothing tracked, the cube parks at (0, 0, -50) and the clamp below then lifts y
			// to 1.
			averagePosition = new Vector3(0f, 0f, -50f);
			interestArea = 0f;
		}

		// Clamp the y value
		averagePosition.y = Mathf.Clamp(averagePosition.y, 1f, 15f);
		
		controller.collisionCube.transform.position = averagePosition;
	}
	
	// Check if we're in matrix mode
	public bool IsMatrixMode() {
		return matrixModeOn;
	}
	
	// Checking functions
	public bool IsWideAngle() {
		return useWide;
	}
	
	public bool IsReallyWide() {
		return useReallyWide;
	}
	
	/// <summary>
	/// Only the first call after Reset records a time, so repeated triggers do not restart the
	/// window; the other SetOff methods follow the same rule.
	/// </summary>
	public void BatterseaSetOff() {
		if(useBatterseaStart == INIT_CAM_TIME){
			useBatterseaStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void PetrolSetOff() {
		pumpsSetOff++;
		
		// E.g. the first pump leaves the time unset, and a second pump at 30.0 s starts a window
		// that IsPetrolStation reports until 33.0 s.
		if (pumpsSetOff >= 2 && usePetrolStationStart == INIT_CAM_TIME) {
			usePetrolStationStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void ScaffoldingSetOff() {
		if(useScaffoldingStart == INIT_CAM_TIME){
			useScaffoldingStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void BigBenSetOff() {
		if(useBigBenStart == INIT_CAM_TIME){
			useBigBenStart = Time.timeSinceLevelLoad;
		}
	}
	public void TOLSetOff() {
		if(useTOLStart == INIT_CAM_TIME){
			useTOLStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void NelsonsSetOff() {
		if(useNelsonsStart == INIT_CAM_TIME){
			useNelsonsStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void PalaceSetOff() {
		if(usePalaceStart == INIT_CAM_TIME){
			usePalaceStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void LondonEyeSetOff() {
		if(useLondonEyeStart == INIT_CAM_TIME){
			useLondonEyeStart = Time.timeSinceLevelLoad;
		}		
	}
	
	public void PicadillySetOff() {
		if(usePicadillyStart == INIT_CAM_TIME){
			usePicadillyStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void UndergroundSetOff() {
		if(useUndergroundStart == INIT_CAM_TIME){
			useUndergroundStart = Time.timeSinceLevelLoad;
		}
	}
	
	// Overview
	
	public bool IsBattersea() {
		// Each Is check is true for a fixed number of seconds after its recorded start; e.g.
		// Battersea set off at 12.0 s reads true until 19.0 s.
		return (Time.timeSinceLevelLoad-useBatterseaStart < 7.0);
	}
	
	public bool IsScaffolding() {
		// Scaffolding, Palace and LondonEye give way whenever UpdateAverageCollisionLocation has
		// found something to see.
		if(somethingToSee)
			return false;
		
		return (Time.timeSinceLevelLoad-useScaffoldingStart < 2.0);
	}
	public bool IsPetrolStation() {
		if (usePetrolStationStart == INIT_CAM_TIME) {
			return false;
		}
		return (Time.timeSinceLevelLoad-usePetrolStationStart < 3.0);
	}
	public bool IsBigBen() {
		return (Time.timeSinceLevelLoad-useBigBenStart < 3.0);
	}
	public bool IsTOL() {
		return (Time.timeSinceLevelLoad-useTOLStart < 4.5);
	}
	
	public bool IsNelsons() {
		return (Time.timeSinceLevelLoad-useNelsonsStart < 2.5);
	}
	
	public bool IsPalace() {
		if(somethingToSee)
			return false;
		return (Time.timeSinceLevelLoad-usePalaceStart < 2.0);
	}
	public bool IsLondonEye() {
		if(somethingToSee)
			return false;
		return (Time.timeSinceLevelLoad-useLondonEyeStart < 5.0);
	}
	public bool IsPicadilly() {
		
		return (Time.timeSinceLevelLoad-usePicadillyStart < 3.5);
	}
	public bool IsUnderground() {
		return (Time.timeSinceLevelLoad-useUndergroundStart < 2.5);
	}
	
	// Rapid returns
	public void RapidReturn() {
		if (controller.currentCamera == null) {
			return;
		}
		
		// Fetched lazily when SetActiveCamera has not cached a CameraShake; if the camera has
		// none, the call does nothing.
		if (shake == null) {
			shake = controller.currentCamera.GetComponent<CameraShake>();	
		}
		
		if (shake != null) {
			shake.RapidReturn();
		}
	}
	
	public void Shake(float magnitude) {
		if (controller.currentCamera == null) {
			return;
		}
		
		if (shake == null) {
			shake = controller.currentCamera.GetComponent<CameraShake>();	
		}
		
		// Zero or negative magnitudes are ignored.
		if (shake != null && magnitude > 0) {
			shake.Shake(magnitude);
		}
	}
	
	public void MatrixModeOn(GameObject trackObject) {
		// Check if we're already in it or if we're already done it
		if (matrixModeOn || matrixModeDone) {
			return;
		}

		matrixObject = trackObject;

		matrixModeOn = true;
		matrixModeTime = 0f;
		
		Time.timeScale = matrixCamSpeed;
		// At timeScale 0.15 a 0.003 s physics step comes every 0.003 / 0.15 = 0.02 real seconds,
		// the same real rate as the normal 0.02 s step restored later.
		Time.fixedDeltaTime = 0.003f;
		
		matrixModeDone = true;
	}
	
	public GameObject MatrixModeObject () {
		// Outside slow motion this returns null even though matrixObject keeps its last value.
		if(matrixModeOn==false)
			return null;
		
		return matrixObject;
	}
	
	public bool MatrixModeUpdate() {
		if (!matrixModeOn) {
			return false;
		}
		
		matrixModeTime += Time.deltaTime;
		// The method returns true only on the update where slow motion ends, after restoring
		// normal time scale and physics step.
		if (matrixModeTime > matrixCamTime) {
			matrixModeOn = false;
			matrixModeTime = 0f;
			
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			
			return true;
		}
		
		return false;
	}
}

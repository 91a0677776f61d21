/*
 * Picks a siren sound from the service type and plays it at start. It reports each entry into and
 * exit from a trigger tagged EmergencyCollider to the game manager.
 */
using UnityEngine;

public class EmergencyVehicleController : VehicleController {

	public enum EMERGENCY_SERVICE { POLICE, AMBULANCE, FIRE };
	public EMERGENCY_SERVICE service;

	SOUND siren;

	// Use this for initialization
	void Start () {
		Initialise();

		InitialiseSiren();

		GameManager.Instance.PlaySound(siren);
	}

	void InitialiseSiren() {
		// A service with no matching case leaves siren at its default value.
		switch(service) {
		case EMERGENCY_SERVICE.POLICE: {
				siren = SOUND.SIREN_POLICE;
		} break;
		case EMERGENCY_SERVICE.AMBULANCE: {
				siren = SOUND.SIREN_AMBULANCE;
		} break;
		case EMERGENCY_SERVICE.FIRE: {
				siren = SOUND.SIREN_FIRE;
		} break;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "EmergencyCollider") {
			GameManager.Instance.AddEmergencyVehicleInTriggerZone();
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.tag == "EmergencyCollider") {
			GameManager.Instance.RemoveEmergencyVehicleFromTriggerZone();
		}
	}
}

/*
 * Cycles two sets of light objects, red and blue, through a fixed pattern: red once, blue twice,
 * red twice, blue once. Each flash lasts FLASH_DURATION, with a PAUSE_DURATION blackout after it.
 * Update adds the frame time, and UpdateLightState moves to the next LIGHT_STATE when the current
 * step's time is up. GetLightMode then maps that state to the set of renderers to show.
 */
using UnityEngine;

public class EmergencyLightFlasher : MonoBehaviour {

	public const float FLASH_DURATION = 0.1f;
	public const float PAUSE_DURATION = 0.1f;

	private enum LIGHT_MODE {RED, BLUE, OFF};
	private enum LIGHT_STATE {START, RED_ONCE, PAUSE_1, BLUE_TWICE_1, PAUSE_2, BLUE_TWICE_2, PAUSE_3, RED_TWICE_1, PAUSE_4,
		RED_TWICE_2, PAUSE_5, BLUE_ONCE, PAUSE_6, FINISH};



	public GameObject[] redLights;
	public GameObject[] blueLights;

	private float timer;

	/// <summary>
	/// The first cycle starts at RED_ONCE and skips START. Later cycles pass through FINISH and
	/// START, each held for one frame with the lights off.
	/// </summary>
	private LIGHT_STATE lightState = LIGHT_STATE.RED_ONCE;




	void Start()
	{
		ShowLights(redLights, false);
		ShowLights(blueLights, false);

		timer = 0.0f;
	}

	void Update()
	{
		timer += Time.deltaTime;

		UpdateLightState();

		switch(GetLightMode())
		{
		case LIGHT_MODE.RED:
		{
			ShowLights(redLights, true);
			ShowLights(blueLights, false);
		}
			break;
		case LIGHT_MODE.BLUE:
		{
			ShowLights(redLights, false);
			ShowLights(blueLights, true);
		}
			break;
		case LIGHT_MODE.OFF:
		default:
		{
			ShowLights(redLights, false);
			ShowLights(blueLights, false);
		}
			break;
		}
	}


	/// <summary>
	/// Turns both sets off for this frame only. Update keeps running the pattern and turns them
	/// back on at the next flash.
	/// </summary>
	public void StopLights()
	{
		ShowLights(redLights, false);
		ShowLights(blueLights, false);
	}


	private void UpdateLightState()
	{
		switch(lightState)
		{
		case LIGHT_STATE.RED_ONCE:
		case LIGHT_STATE.BLUE_TWICE_1:
		case LIGHT_STATE.BLUE_TWICE_2:
		case LIGHT_STATE.RED_TWICE_1:
		case LIGHT_STATE.RED_TWICE_2:
		case LIGHT_STATE.BLUE_ONCE:
			// A step can advance at most once per frame, so each step lasts at least one frame,
			// even when a frame is longer than the step.
			if(timer >= FLASH_DURATION) NextState();
			break;

		case LIGHT_STATE.START:
		case LIGHT_STATE.FINISH:
			NextState();
			break;

		default:
			if(timer >= PAUSE_DURATION) NextState();
			break;
		}
	}


	private void NextState()
	{
		// Wraps FINISH back to START. Every other state steps to the next enum value, so the
		// pattern depends on the order in which LIGHT_STATE is declared.
		if(lightState == LIGHT_STATE.FINISH) lightState = LIGHT_STATE.START;
		else lightState++;

		timer = 0.0f;
	}


	private LIGHT_MODE GetLightMode()
	{
		switch(lightState)
		{
		case LIGHT_STATE.RED_ONCE:
		case LIGHT_STATE.RED_TWICE_1:
		case LIGHT_STATE.RED_TWICE_2:
			return LIGHT_MODE.RED;
		case LIGHT_STATE.BLUE_TWICE_1:
		case LIGHT_STATE.BLUE_TWICE_2:
		case LIGHT_STATE.BLUE_ONCE:
			return LIGHT_MODE.BLUE;
		default:
			return LIGHT_MODE.OFF;
		}
	}


	private void ShowLights(GameObject[] lights, bool on)
	{
		for(int i = 0; i < lights.Length; i++)
			lights[i].renderer.enabled = on;
	}
}

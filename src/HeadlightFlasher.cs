/*
 * Flashes the headlight renderers on request. FlashHeadlights starts Update's timer, which toggles
 * the lights every FLASH_DURATION seconds until FLASHES_MAX toggles have happened.
 */
using UnityEngine;

public class HeadlightFlasher : MonoBehaviour {

	private const float FLASH_DURATION = 0.5f;
	private const int FLASHES_MAX = 2;


	public GameObject[] headlights;

	private int flashes;

	private float timer;
	private float duration;

	private bool flashHeadlights;
	private bool on;






	void Start()
	{
		flashHeadlights = false;
		on = false;

		ShowLights(headlights, on);
		timer = 0.0f;
		duration = FLASH_DURATION;
	}


	void Update()
	{
		if(flashHeadlights == false) return;

		timer += Time.deltaTime;

		// The lights start off, so with FLASHES_MAX 2 they turn on after 0.5 s and off after 1 s.
		// flashes is never reset, so a later request toggles nothing.
		if(timer > duration && flashes < FLASHES_MAX)
		{
			timer = 0.0f;
			on = !on;

			ShowLights(headlights, on);

			flashes ++;
		}
	}

	private void ShowLights(GameObject[] lights, bool on)
	{
		for(int i = 0; i < lights.Length; i++)
			lights[i].renderer.enabled = on;
	}

	public void FlashHeadlights()
	{
		flashHeadlights = true;
	}
}

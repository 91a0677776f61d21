using UnityEngine;

/// <summary>
/// Flashes a vehicle's indicators (hazard lights) on and off when its alarm goes off.
/// </summary>
public class IndicatorFlasher : MonoBehaviour {

	private const float FLASH_DURATION = 0.5f;
	private const int FLASHES_MAX = 5;


	public GameObject[] indicatorLights;

	private int flashes;

	private float timer;

	private bool flashIndicators;
	private bool on;



	void Start()
	{
		on = false;

		SetLights(indicatorLights, on);
		timer = 0.0f;
	}


	void Update()
	{
		if(flashIndicators == false) return;

		timer += Time.deltaTime;

		// FlashIndicators turns the lights on; five toggles 0.5 seconds apart give three flashes
		// within the alarm's 3 seconds, ending with the lights off.
		if(timer > FLASH_DURATION)
		{
			timer = 0.0f;
			on = !on;

			SetLights(indicatorLights, on);

			flashes ++;

			if(flashes >= FLASHES_MAX)
			{
				flashIndicators = false;
			}
		}
	}

	/// <summary>
	/// Turning the indicators off also ends any flashing, so a wrecked vehicle stays dark.
	/// </summary>
	public void ShowLights(GameObject[] lights, bool on)
	{
		if(!on && lights == indicatorLights)
		{
			flashIndicators = false;
			this.on = false;
		}

		SetLights(lights, on);
	}

	public void FlashIndicators()
	{
		// A new crash restarts the flashing, lights on at once.
		flashIndicators = true;
		flashes = 0;
		timer = 0.0f;
		on = true;

		SetLights(indicatorLights, on);
	}

	private void SetLights(GameObject[] lights, bool on)
	{
		if(lights == null) return;

		for(int i = 0; i < lights.Length; i++)
		{
			if(lights[i] != null && lights[i].renderer != null)
				lights[i].renderer.enabled = on;
		}
	}
}

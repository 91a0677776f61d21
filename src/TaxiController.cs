/*
 * Beeps at spawn on a coin flip and only if the game manager's taxiTimer is not above zero. Once
 * `waited` exceeds TAXI_PATIENCE_TIME while under lane control, it may honk and flash its
 * headlights, with a single try. When not under lane control, it halves any upward velocity above
 * height 10, damping how high it is thrown.
 */
using UnityEngine;

public class TaxiController : VehicleController {

    private const float TAXI_PATIENCE_TIME = 3.0f;

	public HeadlightFlasher headlightFlasher;

	public bool headlightsFlashed;

	private bool playHornLater;
	


	// Use this for initialization
	void Start () {

		Initialise ();

		headlightFlasher = GetComponent<HeadlightFlasher>();
		
		int rand = Random.Range(0, 2);
		
		if(rand == 0 && GameManager.Instance.taxiTimer <= 0)
		{
			GameManager.Instance.PlaySound(SOUND.BEEP_BEEP);
		}
	}

	void Update()
	{
        if (!isUnderLaneControl) {
            Vector3 pos = transform.position;
            Vector3 velocity = rigidbody.velocity;

            if(pos.y >= 10 && velocity.y > 0)
            {
                velocity.y *= 0.5f;

                rigidbody.velocity = velocity; 
            }
            
        } else {
		    if (waited > TAXI_PATIENCE_TIME && !headlightsFlashed) {

			    // A value below 2 from Random.Range(0, 3) is a two-in-three chance, and taxiTimer
			    // must also have run out. headlightsFlashed is set either way, so there is one
			    // attempt.
			    int rand = Random.Range(0, 3);
			    
			    if(rand < 2 && GameManager.Instance.taxiTimer <= 0) {

				    GameManager.Instance.PlaySound(SOUND.BEEEEEEEP);
				    headlightFlasher.FlashHeadlights();
			    
            }

			    headlightsFlashed = true;
		}
        }
	}
}

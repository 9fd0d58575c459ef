/*
 * Taxi vehicle that beeps and flashes its headlights when kept waiting in its lane, and slows its
 * upward motion once it is airborne outside lane control.
 */
using UnityEngine;

public class TaxiController : VehicleController 
{
	public HeadlightFlasher headlightFlasher;
	
	private const float TAXI_PATIENCE_TIME = 3;
	
	public bool headlightsFlashed;

	private bool playHornLater = false;
	
	void Start () 
	{
		Initialise();
		headlightFlasher = gameObject.GetComponent<HeadlightFlasher>();

		if(isUnderLaneControl) //Start beeping if it is in the way
		{
			// Range(0, 2) gives 0 or 1, so there is a half chance to beep on spawn when the shared
			// taxi timer is at or below zero.
			int randomBeep = UnityEngine.Random.Range(0,2);
			if(randomBeep == 0 && GameManager.Instance.taxiTimer <= 0f)
				GameManager.Instance.PlaySound(SOUND.BEEP_BEEP);
		}
	}

	
	void Update() 
	{
		if(!isUnderLaneControl)
		{
			
			Vector3 taxiPos = transform.position;
			Vector3 taxiVel = GetComponent<Rigidbody>().velocity;
			
			// Above y = 10 and still rising, the vertical speed is halved each frame, which softly
			// caps how high the taxi goes.
			if(taxiPos.y >= 10f && taxiVel.y > 0)
			{
				
				taxiVel.y *= 0.5f;
				GetComponent<Rigidbody>().velocity = taxiVel;
			}
		}
		else if(waited > TAXI_PATIENCE_TIME && !headlightsFlashed)
		{
			// After more than 3 seconds of waiting there is a two in three chance of horn and
			// flash. headlightsFlashed is set either way, so this is tried only once.
			int rand = UnityEngine.Random.Range(0, 3);
			if(rand < 2 && GameManager.Instance.taxiTimer <= 0f)
			{
				GameManager.Instance.PlaySound(SOUND.BEEEEEEEP);
				headlightFlasher.FlashHeadlights();
			}

			headlightsFlashed = true;
		}
	}
}

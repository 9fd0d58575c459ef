/*
 * Cycles red and blue light renderers through a fixed flash pattern that a frame timer drives.
 * Each Update adds the frame time to the timer. It then lets UpdateLightState step the state
 * machine once the current phase has lasted long enough. Finally it maps the state to a colour and
 * enables only that group's renderers. StopLights switches both groups off at that moment, but
 * Update keeps applying the pattern afterwards.
 */
using UnityEngine;

public class EmergencyLightFlasher : MonoBehaviour 
{

	private enum LIGHT_MODE { RED, BLUE, OFF };

	/// <summary>
	/// Order matters here. NextState advances by adding one to the enum value, so this declared
	/// order is the flash pattern, and it wraps from FINISH back to START.
	/// </summary>
	private enum LIGHT_STATE 
	{ 
		START,
		RED_ONCE, 
		PAUSE_1, 
		BLUE_TWICE_1, 
		PAUSE_2, 
		BLUE_TWICE_2,
		PAUSE_3,
		RED_TWICE_1,
		PAUSE_4,
		RED_TWICE_2,
		PAUSE_5,
		BLUE_ONCE,
		PAUSE_6,
		FINISH
	};

	public const float FLASH_DURATION = 0.1f;
	public const float PAUSE_DURATION = 0.1f;
	
	public GameObject[] redLights;
	
	public GameObject[] blueLights;

	private float timer;
	
	/// <summary>
	/// Starting at RED_ONCE rather than START means the first cycle shows red straight away.
	/// </summary>
	private LIGHT_STATE lightState = LIGHT_STATE.RED_ONCE;

	// Use this for initialization
	void Start () 
	{
		ShowLights(redLights, false);
		ShowLights(blueLights, false);
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		UpdateLightState();
		
		switch(GetLightMode())
		{
		case LIGHT_MODE.RED:
			ShowLights(redLights, true);
			ShowLights(blueLights, false);
			break;
		case LIGHT_MODE.BLUE:
			ShowLights(redLights, false);
			ShowLights(blueLights, true);
			break;
		default:
			ShowLights(redLights, false);
			ShowLights(blueLights, false);
			break;
		}
	}
	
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
			// Flash phases last at least FLASH_DURATION. The timer is only checked once per frame,
			// so a phase ends on the first frame at or past 0.1 s.
			if(timer >= FLASH_DURATION)
			{
				NextState();
			}
			break;
		// START and FINISH each last a single frame with no lights shown, then move on without
		// waiting.
		case LIGHT_STATE.START:
		case LIGHT_STATE.FINISH:
			NextState();
			break;
		default:
			if(timer >= PAUSE_DURATION)
			{
				NextState();
			}
			break;
		}
	}
	
	private void NextState()
	{
		if(lightState == LIGHT_STATE.FINISH)
		{
			lightState = LIGHT_STATE.START;
		}
		else
		{
			lightState = lightState + 1;
		}
		// Resetting the timer drops any overshoot past the duration, so each phase is timed from
		// the frame it began.
		timer = 0;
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
		for(int i = 0; i < lights.Length; ++i)
		{
			lights[i].GetComponent<Renderer>().enabled = on;
		}
	}
}

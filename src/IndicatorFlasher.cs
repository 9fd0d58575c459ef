/*
 * Flashes a set of indicator lights by toggling their renderers, but only after FlashIndicators
 * has been called; until then they stay hidden. Each instance starts its timer at a random phase
 * and picks its own interval between 0.2 and 0.4 seconds.
 */
using UnityEngine;

public class IndicatorFlasher : MonoBehaviour
{
	private const float FLASH_DURATION_MIN = 0.2f;

	private const float FLASH_DURATION_MAX	= 0.4f;

	public GameObject[] indicatorLights;

	private float timer;

	private float duration;

	private bool flashIndicators;

	private bool on;

    void Start ()
    {
		flashIndicators = false;
		on = false;

		// Switch off lights so cars do not display by default until they have finished spawning
		ShowLights (indicatorLights, on);

		// A random starting phase and interval keep several instances from blinking in step.
		timer = Random.Range (0, FLASH_DURATION_MAX);
		duration = Random.Range (FLASH_DURATION_MIN, FLASH_DURATION_MAX);
    }
    
	void Update ()
    {
		if ( flashIndicators == false) 
		{
			return;
		} 

		timer += Time.deltaTime;
		
		// The lights toggle each time more than duration seconds pass, so one on-off cycle takes
		// twice the duration.
		if (timer > duration) 
		{
			timer = 0;
			on = !on;
			ShowLights(indicatorLights, on);
		}
	}
    
	/// <summary>
	/// Every entry must have a Renderer component.
	/// </summary>
	public void ShowLights(GameObject[] lights, bool on)
	{
		for( int i = 0; i < lights.Length; ++i)
		{
			lights[i].GetComponent<Renderer>().enabled = on;
		}
	}

	/// <summary>
	/// Nothing here turns flashing off again.
	/// </summary>
	public void FlashIndicators ()
	{
		flashIndicators = true;
	}
}

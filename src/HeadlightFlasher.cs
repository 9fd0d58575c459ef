/*
 * Toggles headlight renderers after FlashHeadlights is called, starting with all of them off.
 */
using UnityEngine;

public class HeadlightFlasher : MonoBehaviour 
{
	
	private const float FLASH_DURATION = 0.5f;
	private const int FLASHES_MAX = 2;
	
	public GameObject[] headlights;
	
	private int flashes;
	
	private float timer;
	private float duration;
	
	private bool flashHeadlights;
	private bool on;
	
	// Use this for initialization
	void Start () 
	{
		flashHeadlights = false;
		on = false;
		ShowLights(headlights, on);
		timer = 0.0f;
		duration = FLASH_DURATION;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(!flashHeadlights)
		{
			return;
		}
		
		timer += Time.deltaTime;
		
		// Each toggle needs more than 0.5 s since the last one, and only two toggles happen: on at
		// about 0.5 s and off at about 1 s. After that the lights stay off.
		if(timer > duration && flashes < FLASHES_MAX)
		{
			timer = 0.0f;
			on = !on;
			ShowLights(headlights, on);
			flashes++;
		}
	}
	
	private void ShowLights(GameObject[] lights, bool on)
	{
		for(int i = 0; i < lights.Length; ++i)
		{
			lights[i].GetComponent<Renderer>().enabled = on;
		}
	}
	
	public void FlashHeadlights()
	{
		flashHeadlights = true;
	}
}

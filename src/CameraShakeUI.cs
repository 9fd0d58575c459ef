/*
 * Jitters this object's local x and y after Shake is called, by random offsets that shrink as a
 * shared magnitude decays, then restores the start position.
 */
using UnityEngine;

public class CameraShakeUI : MonoBehaviour
{
	private float maximumMagnitude = 1;
	private Transform cachedTrans;
	private Vector3 originalPosition=Vector3.zero;
	private float currentMagnitude;
	private float decreaseRate = 2;
	private float baseStrength = 20;
	
	void Awake()
	{
		cachedTrans = transform;
		originalPosition = cachedTrans.position;
	}
	
	void LateUpdate ()
	{
		if (currentMagnitude > 0)
		{
			// Magnitude drops 2 per second, so one Shake (adding 1) lasts about half a second;
			// repeated calls stack.
			currentMagnitude -= Time.deltaTime * decreaseRate;
			// Offsets run from 0 up to 20 times magnitude, so at 0.5 each of x and y falls in 0 to
			// 10.
			cachedTrans.localPosition = new Vector3(Random.Range(0, baseStrength * currentMagnitude), Random.Range(0,baseStrength * currentMagnitude),originalPosition.z );
			if (currentMagnitude <= 0) cachedTrans.localPosition = originalPosition;
		}
	}
	
	public void Shake()
	{
		currentMagnitude += maximumMagnitude;
	}
}

using UnityEngine;

/// <summary>
/// Shakes the camera about its rest position. The offset is up to baseStrength * currentMagnitude
/// on each axis and fades as the magnitude drops by decreaseRate per second.
/// </summary>
public class CameraShake : MonoBehaviour
{
	private Transform cachedTrans;
	private Vector3 restPosition;
	private float currentMagnitude;
	private float decreaseRate = 2;
	private float baseStrength = 1;
	
	void Awake()
	{
		cachedTrans = transform;
		restPosition = cachedTrans.localPosition;
	}
	
	void LateUpdate ()
	{
		if (currentMagnitude > 0)
		{
			currentMagnitude = Mathf.Max(0, currentMagnitude - Time.deltaTime * decreaseRate);
			float range = baseStrength * currentMagnitude;
			cachedTrans.localPosition = restPosition + new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
		}
	}
	
	/// <summary>
	/// Calls add up. The rest position is taken when a shake starts from rest.
	/// </summary>
	public void Shake(float magnitude)
	{
		if (currentMagnitude <= 0)
			restPosition = cachedTrans.localPosition;
		currentMagnitude += magnitude;
	}
	
	/// <summary>
	/// Stops the shake and puts the camera back at its rest position at once.
	/// </summary>
	public void RapidReturn()
	{
		if (currentMagnitude > 0)
			cachedTrans.localPosition = restPosition;
		currentMagnitude = 0;
	}
}

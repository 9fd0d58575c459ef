using UnityEngine;

public class RotationWiggle : MonoBehaviour
{ 
	private float timer; 
	[SerializeField]private Vector3 aroundAxis = Vector3.forward;
	[SerializeField]private float speed = 1.0f;
	private Quaternion startRotation;
	[SerializeField]private float amount = 1;

	void Awake ()
	{ 
		startRotation = transform.rotation;
	}
	
	void Update ()
	{
		timer+= Time.deltaTime*speed;

		#region Wiggle
		// The step is the sine of the timer, so the rotation swings back and forth around the
		// start instead of drifting; speed scales both rate and swing size.
		transform.RotateAround(transform.position, aroundAxis, Mathf.Sin(timer) * (speed / 1) * amount);
		#endregion
	}

	/// <summary>
	/// Turning the wiggle off snaps the object back to the rotation it had on Awake.
	/// </summary>
	public void Enable(bool enable)
	{
		enabled = enable;

		if (!enable) 
		{
			transform.rotation = startRotation;
		}
	} 
}

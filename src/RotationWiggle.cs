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
		// The step is this frame's change of amount * sin(timer), so the rotation swings up to
		// amount degrees either side of the start at any frame rate; speed scales the rate.
		transform.RotateAround(transform.position, aroundAxis, Mathf.Cos(timer) * speed * amount * Time.deltaTime);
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

/*
 * Applies a fixed torque, in the object's own axes, to its Rigidbody every frame.
 */
using UnityEngine;

public class ConstantTorque : MonoBehaviour
{
	public Vector3 torque;

	private Rigidbody cachedRigidbody;
	
	void Start ()
	{
		cachedRigidbody = gameObject.GetComponent<Rigidbody>();
	}

	void Update ()
	{
		cachedRigidbody.AddRelativeTorque( torque );
	}
}

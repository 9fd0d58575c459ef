/*
 * Turns a wheel's drive on or off by enabling its ConstantTorque.
 */
using UnityEngine;

public class MonsterTruckWheels : MonoBehaviour
{
	[SerializeField]
	private ConstantTorque wheelTorque;

	public void TurnWheelsOn( bool on )
	{
		wheelTorque.enabled = on;
	}
}

/*
 * Passes each collision-stay on this body to any listener, together with this object's transform.
 */
using UnityEngine;

public class MonsterTruckRigidbody : MonoBehaviour
{
	[SerializeField]
	private Rigidbody rigidbody;

	public System.Action<Transform, Collision> CollisionStayEvent;

	void OnCollisionStay(Collision collisionInfo)
	{
		if(CollisionStayEvent != null)
		{
			CollisionStayEvent(this.transform, collisionInfo);
		}
	}
}

/*
 * Vehicle controller that, when the game ends, replaces the truck with a separate physics-driven
 * copy.
 */
using UnityEngine;

public class MonsterTruckController : VehicleController
{
	[SerializeField]
	private GameObject physicsTruck;

	[SerializeField]
	private Rigidbody rigidbody;

	private bool hasInstantiatedPhysics = false;

	public override void EndGameCalled ()
	{
		// The flag stops repeated end-game calls from spawning a second copy. The copy takes over
		// the current velocity, and this object is destroyed.
		if(!hasInstantiatedPhysics)
		{
			InstantiatePhysics();
		}
	}

	private void InstantiatePhysics()
	{
		hasInstantiatedPhysics = true;

		var monsterTruckPhysicsGameObject = Instantiate( physicsTruck, transform.position, transform.rotation ) as GameObject;

		var monsterTruckPhysics = monsterTruckPhysicsGameObject.GetComponent<MonsterTruckPhysics>();
		monsterTruckPhysics.SetVelocity(rigidbody.velocity);

		Destroy(gameObject);
	}
}

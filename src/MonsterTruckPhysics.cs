/*
 * Drives the spawned physics monster truck. Its wheels get torque only while it is initialised,
 * its lifespan has not ended, it is upright and nothing blocks the way ahead, and it crushes
 * vehicles it lands on. Start begins a delay, and a lifespan timer runs after it. Until the
 * lifespan ends, Update raycasts ahead each frame and stores a stop flag that MoveWheels reads.
 * Collision events from each MonsterTruckRigidbody arrive through RigidbodyCollisionStayListener.
 */
using UnityEngine;
using System.Collections;

public class MonsterTruckPhysics : MonoBehaviour
{
	[SerializeField]
	private Transform mainTransform;

	[SerializeField]
	private Rigidbody mainRigidbody;

	[SerializeField]
	private float pushForce;

	[SerializeField]
	private float lifespan = 10f;

	[SerializeField]
	private float initialiseDelay = 1f;

	[SerializeField]
	private float raycastDistance = 2f;

	[SerializeField]
	private MonsterTruckWheels[] monsterTruckWheels;

	[SerializeField]
	private MonsterTruckRigidbody[] monsterTruckRigidbodies;

	[SerializeField]
	private Transform[] raycastOrigins;

	[SerializeField]
	private LayerMask immediateHaltLayerMask;

	[SerializeField]
	private LayerMask vehicleLayerMask;

	[SerializeField]
	private float rigidbodyCollisionVehicleVerticleDotExplosionMinThreshold = 0.8f;

	private bool initialised = false;

	private bool forceStopWheels = false;

	private bool lifespanOver = false;

	private const int vehicleLayer = 9;

	void Start()
	{
		StartCoroutine( DelayInitialise() );
		// The centre of mass is local, so this puts it 2 units below the body origin, which helps
		// the truck resist rolling over.
		mainRigidbody.centerOfMass = Vector3.down * 2f;

		foreach( var mtr in monsterTruckRigidbodies )
		{
			mtr.CollisionStayEvent += RigidbodyCollisionStayListener;
		}
	}

	private void RigidbodyCollisionStayListener(Transform wheelTransform, Collision collisionInfo)
	{
		if(collisionInfo.gameObject.layer == vehicleLayer)
		{
			var vehicleController = collisionInfo.gameObject.GetComponent<VehicleController>();

			if(vehicleController != null)
			{
				for(int i = 0; i < collisionInfo.contacts.Length; i++)
				{
					var contactPoint = collisionInfo.contacts[i].point;

					Vector3 contactNormal = contactPoint.normalized;

					// The direction from the wheel body to the vehicle must point mostly downward.
					// A dot with Vector3.down above 0.8 means within about 37 degrees of straight
					// down, so the truck is on top of the vehicle.
					float dot = Vector3.Dot(Vector3.down, (collisionInfo.transform.position - wheelTransform.position).normalized);

					if(dot > rigidbodyCollisionVehicleVerticleDotExplosionMinThreshold)
					{
						vehicleController.CrushVehicle();
						// One crush per event is enough, so the loop stops at the first contact
						// that qualifies.
						break;
					}
				}
			}
		}
	}

	IEnumerator DelayInitialise()
	{
		// The wheels stay off during this delay, and the lifespan clock only starts once it ends.
		// With the defaults the truck drives for about 11 seconds.
		yield return new WaitForSeconds( initialiseDelay );
		StartCoroutine( RunLifespan() );
		initialised = true;
	}

	IEnumerator RunLifespan()
	{
		yield return new WaitForSeconds( lifespan );
		lifespanOver = true;
	}

	public void SetVelocity( Vector3 velocity )
	{
		mainRigidbody.velocity = velocity;
	}

	void Update()
	{
		// Once the lifespan ends the obstacle check stops, but MoveWheels still runs and keeps the
		// wheels off.
		if(!lifespanOver )
		{
			RaycastForObstacles();
		}
		MoveWheels();
	}

	private void RaycastForObstacles()
	{
		// The first pass stops on any non-trigger hit in the halt mask. The second pass runs only
		// if the first found nothing, and stops for vehicle hits whose attached rigidbody carries
		// a MonsterTruckRigidbody.
		bool forceStop = false;

		for(int i = 0; i < raycastOrigins.Length; i++)
		{
			RaycastHit raycastHit;
			if(Physics.Raycast(raycastOrigins[i].position, raycastOrigins[i].forward, out raycastHit, raycastDistance, immediateHaltLayerMask))
			{
				if(!raycastHit.collider.isTrigger)
				{
					forceStop = true;
					break;
				}
			}
		}

		if(!forceStop)
		{
			for(int i = 0; i < raycastOrigins.Length; i++)
			{
				RaycastHit raycastHit;
				if(Physics.Raycast(raycastOrigins[i].position, raycastOrigins[i].forward, out raycastHit, raycastDistance, vehicleLayerMask))
				{
					MonsterTruckRigidbody monsterTruckRigidbody = raycastHit.collider.attachedRigidbody.gameObject.GetComponent<MonsterTruckRigidbody>();
					if(monsterTruckRigidbody != null)
					{
						forceStop = true;
						break;
					}
				}
			}
		}

		// The flag is rewritten every frame, so a stop lasts only while a ray still hits
		// something.
		forceStopWheels = forceStop;
	}

	private void MoveWheels()
	{
		// The wheels go off if the lifespan is over, the way is blocked or the truck is not yet
		// initialised. Otherwise they stay on only while the main transform's up axis is within
		// the threshold of this object's up.
		bool wheelsOff = false;
		if(lifespanOver)
		{
			wheelsOff = true;
		}
		else if(forceStopWheels)
		{
			wheelsOff = true;
		}
		else if(!initialised)
		{
			wheelsOff = true;
		}
		else
		{
			var dot = Vector3.Dot(mainTransform.up, transform.up);
			
			if(wheelsOff)
			{
				if(dot > rigidbodyCollisionVehicleVerticleDotExplosionMinThreshold)
				{
					wheelsOff = false;
				}
			}
			else
			{
				if(dot < rigidbodyCollisionVehicleVerticleDotExplosionMinThreshold)
				{
					wheelsOff = true;
				}
			}
		}

		// The wheels are set every frame, so torque comes back as soon as the conditions clear.
		for(int i = 0; i < monsterTruckWheels.Length; i++)
		{
			monsterTruckWheels[i].TurnWheelsOn(!wheelsOff);
		}
	}
}

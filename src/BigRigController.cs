/*
 * Splits the rig on its first collision: the trailer is unparented, given its own rigidbody and
 * pushed by the momentum of whatever hit the truck, while the truck's box collider shrinks to the
 * configured trailer-less bounds.
 */
using UnityEngine;

public class BigRigController : VehicleController
{
    [SerializeField] private GameObject trailer;
    [SerializeField] private Bounds truckWithTrailerDetachedColliderBounds;
    [SerializeField] private BoxCollider mainBoxCollider;
    public Collider trailerCollider;
    private bool trailerDetached = false;
	[SerializeField]
	private float initialForceMultiplier = 10;
	
    protected override void Hit (Collision other)
    {
        // The flag makes detachment happen only once, so later hits do nothing.
        if (!trailerDetached)
        {
            // The force is the other body's momentum: velocity (0,0,10) times mass 1000 gives
            // (0,0,10000), which is used as both force and torque on the trailer.
            Vector3 force = other.rigidbody.velocity * other.rigidbody.mass;
            DetachTrailer(force);
            trailerDetached = true;
        }
    }

	private void DetachTrailer(Vector3 collisionForce)
	{
        mainBoxCollider.size = truckWithTrailerDetachedColliderBounds.size;
        mainBoxCollider.center = truckWithTrailerDetachedColliderBounds.center;

        Rigidbody mainRigidBody = gameObject.GetComponent<Rigidbody>();
        trailer.transform.parent = null;
        Rigidbody trailerRigidBody = trailer.AddComponent<Rigidbody>();
        // The mass is split evenly, so a rig of mass 2000 leaves the truck and the trailer at 1000
        // each.
        trailerRigidBody.mass = mainRigidBody.mass = mainRigidBody.mass * 0.5f;
        trailerRigidBody.drag = 0;
        trailerRigidBody.angularDrag = 0;
        trailerRigidBody.useGravity = true;
        trailerRigidBody.isKinematic = false;

		trailerRigidBody.AddForce(collisionForce);
		trailerRigidBody.AddTorque(collisionForce);
	}
}

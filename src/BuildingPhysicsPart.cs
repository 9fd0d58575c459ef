/*
 * Turns a kinematic building piece into a physics body on demand: it pushes the piece with a set
 * or randomised force plus torque, stops the listed behaviours and plays its audio.
 */
using UnityEngine;

public class BuildingPhysicsPart : MonoBehaviour 
{
	[SerializeField] Rigidbody rigidbody;
	[SerializeField] Vector3 force;
	[SerializeField] Vector3 torque;
	[SerializeField] bool enableRandomForce;
	[SerializeField] bool enableRandomTorque;
	[SerializeField] MonoBehaviour[] stopMonoBehaviours;
	[SerializeField] BuildingPhysicsAudio audio;
	
	public void EnablePhysics()
	{
		rigidbody.isKinematic = false;
		
		Vector3 force = this.force;
		// Random mode treats each force component as a range around zero: a force of (10, 0, 4)
		// gives x in -10..10, y of 0 and z in -4..4.
		if(enableRandomForce)
		{
			force = new Vector3(Random.Range(-this.force.x,this.force.x),Random.Range(-this.force.y,this.force.y),Random.Range(-this.force.z,this.force.z));}
		
		rigidbody.AddForce(force);
		rigidbody.AddTorque(torque);
		
		foreach(MonoBehaviour monoBehaviour in stopMonoBehaviours)
		{
			monoBehaviour.enabled = false;	
		}
		
		if(audio != null)
		{
			audio.Play();
		}
	}
}

/*
 * On Hit, releases the cars a transporter carries one after another and shows its beams. Later
 * hits do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransporterController : MonoBehaviour {

	public List<Rigidbody> transportedCars;

	public List<GameObject> transporterBeams;

	private bool hit;

	private float fireSpeed;
	// Use this for initialization
	void Start () {
		foreach(GameObject go in transporterBeams)
		{
			go.active = false;
		}
	}

	public void Hit()
	{
		if(!hit)
		{
			hit = true;
			// The speed is captured once at the hit, so every car launches with the same force.
			fireSpeed = GetComponent<VehicleController>().currentSpeed;
			for(int i = 0; i < transportedCars.Count; i ++)
			{
				// Only cars that are still kinematic are launched, each a tenth of a second after
				// the one before, so index 3 fires at 0.3 s.
				if(transportedCars[i].isKinematic)
					StartCoroutine(WaitToFire(transportedCars[i], i/10f));
			}
			foreach(GameObject go in transporterBeams)
			{
				go.active = true;
			}
		}
	}

	IEnumerator WaitToFire (Rigidbody rigid, float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		rigid.isKinematic = false;
		// The push is 300 times the captured speed, along the car's own forward axis.
		rigid.AddRelativeForce(Vector3.forward * (fireSpeed * 300));
	}
}

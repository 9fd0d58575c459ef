/*
 * Plays every listed particle system at the contact points of collisions with objects carrying the
 * configured tag, optionally only for the first such hit.
 */
using UnityEngine;

public class ParticlesOnCollision : MonoBehaviour {

	[SerializeField] private ParticleSystem[] particles;	
	[SerializeField] private bool once = false;
	private bool hit = false;
	
	[SerializeField] private string Tag_To_Invoke = "Vehicle";
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty)
		{
			if(once && hit)
			{
				return;
			}
			
			hit = true;
			
			foreach(ContactPoint contactPoint in other.contacts)
			{
				foreach(ParticleSystem p in particles)
				{
					p.transform.position = contactPoint.point;
					p.Play();
					
				}
			}
		}
	}
}

/*
 * Plays a one-time destruction sequence after the object is first hit. After random waits it adds
 * smoke, then flames, then shakes the camera and attaches a RandomExplosion. With the default
 * ranges, that last step comes 1.5 to 3 seconds after the hit. For a gas station, it also fires
 * the petrol camera effect and adds building and mission progress before the fire wait.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class DelayedExplosion : MonoBehaviour
{
	public float			minSmokeTime;
	public float			maxSmokeTime			= 0.5f;

	public float			minFireTime				= 0.5f;
	public float			maxFireTime				= 1f;

	public float			minExplosionTime		= 1f;
	public float			maxExplosionTime		= 1.5f;

	private CameraShake		cameraShake;
	/// <summary>
	/// Set by the first collision or trigger contact, so further contacts start no second sequence.
	/// </summary>
	private bool			hit;


	public enum ExplosionType
	{
		Large,
		Small
	}

	public ExplosionType			explosionType;
	public bool						gasStation		= false;

	public int						force			= 800;
	public int						radius			= 200;

	private void OnCollisionEnter(Collision other)
	{
		if(!hit)
		{
			hit = true;
			StartCoroutine(Effects());
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(!hit)
		{
			hit = true;
			StartCoroutine(Effects());
		}
	}

	IEnumerator Effects()
	{
		float smokeTime = Random.Range(minSmokeTime,maxSmokeTime);
		yield return new WaitForSeconds(smokeTime);
		SpecialEffectsManager.Instance.AddSmoke(gameObject);
		
		float fireTime = Random.Range(minFireTime,maxFireTime);
		if(gasStation)
		{
			CameraManager.Instance.PetrolSetOff();
			MissionController.Instance.BuildingsHit++;
			MissionSystem.IncrementProgression("HIT_PETROLSTATION", 1f);
		}
		yield return new WaitForSeconds(fireTime);
		SpecialEffectsManager.Instance.AddFlames(gameObject);

		float explosionTime = Random.Range(minExplosionTime,maxExplosionTime);
		yield return new WaitForSeconds(explosionTime);
		CameraManager.Instance.Shake(1f);
		RandomExplosion explosion = gameObject.AddComponent<RandomExplosion>();

		bool destroyNearest = gasStation;

		switch(explosionType)
		{
			case ExplosionType.Small:
				// Zero delay bounds and 100 percent make the roll succeed with no extra wait.
				// Matrix mode is off, and only gas stations ask for the nearest vehicle to be
				// destroyed.
				explosion.Detonate(RandomExplosion.ExplosionType.Small, transform.position, 0, 0, 100, force,radius, false, destroyNearest);
				break;
			case ExplosionType.Large:
				explosion.Detonate(RandomExplosion.ExplosionType.Large, transform.position, 0, 0, 100, force,radius, false, destroyNearest);
				break;
		}
		
	}
}

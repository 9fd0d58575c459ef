/*
 * Carries out one explosion for the object it is attached to. Detonate stores the settings and
 * rolls the chance. Explode waits the chosen delay and spawns the effect prefab. DoExplode then
 * plays the sound, pushes nearby rigidbodies and may start matrix mode. The coroutine and
 * DoExplode read the fields that Detonate sets, so Detonate must run first. DoExplode acts only
 * while explode is set, then moves it to exploded, so its work happens once.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class RandomExplosion : MonoBehaviour
{
	public enum ExplosionType
	{
		Large,
		Small,
		None
	};
	
	public float 			timeToExplode;
	private int				force;
	private int				radius;
	public bool				explode;
	public bool				exploded;
	
	private float destructionRadius 		= 5.0f;
	private bool destroyNearest;

	private Vector3			explosionPosition;
	
	public ExplosionType	explosionType;

	private bool matrixEligible = true;

	public bool HasExploded()
	{
		return exploded;
	}

	/// <summary>
	/// True while a detonation is pending, and false once it has gone off or was never armed.
	/// </summary>
	public bool SetToExplode()
	{
		if(exploded)
			return false;

		return explode;
	}

	public bool Detonate(ExplosionType type, Vector3 position, float minimumTimeToExplode, float maximumTimeToExplode, int percentageToExplode, int force, int radius, bool matrixEligible, bool destroyNearest)
	{
		explosionType = type;
		explosionPosition = position;

		this.force = force;
		this.radius = radius;

		this.matrixEligible = matrixEligible;
		this.destroyNearest = destroyNearest;

		// Roll is 1..100 inclusive, so percentageToExplode 100 always detonates and 0 never does.
		int randomizer = Random.Range(1, 101);
		if(randomizer <= percentageToExplode)
		{
			timeToExplode = Random.Range(minimumTimeToExplode, maximumTimeToExplode);
			// explode is set after the coroutine starts. This still works because Explode yields
			// on its wait before DoExplode reads the flag.
			StartCoroutine(Explode());
			explode = true;
			return true;
		}
		return false;
	}

	IEnumerator Explode()
	{		
		yield return new WaitForSeconds(timeToExplode);
		
		// The None type spawns no effect prefab but still goes on to DoExplode.
		switch(explosionType)
		{
			case ExplosionType.Small:
				SpecialEffectsManager.Instance.AddExplosion(explosionPosition, SpecialEffectsManager.Instance.smallExplosion, true);
				break;
			case ExplosionType.Large:
				SpecialEffectsManager.Instance.AddExplosion(explosionPosition, SpecialEffectsManager.Instance.largeExplosion, true);
				break;
		}
		
		DoExplode();
	}

	void DoExplode()
	{
		float totalTransferredForce = 0.0f;
		if(explode)
		{
			explode = false;
			exploded = true;
			GameManager.Instance.PlaySound(SOUND.EXPLOSION);
			
			VehicleController vehicleController = GetComponent<VehicleController>();
			if(vehicleController != null && vehicleController.materialDestroyed)
			{
				// A force of zero passes true here and then returns before any physics below.
				vehicleController.DestroyVehicle( (force == 0) ? true : false );
			}
			
			if(force == 0)
			{
				return;
			}
			
			// The blast centre is shifted at random: 0 to 10 units down, up to 5 units either way
			// along x and up to 10 either way along z.
			Vector3 randomCentre = explosionPosition + Vector3.down * Random.Range(0.0f, 10.0f) + Vector3.left * Random.Range(-5f, 5f) + Vector3.forward * Random.Range(-10f, 10f);
			
			
			Collider[] colliders = Physics.OverlapSphere(randomCentre, radius);
			
			
			float cachedRadius = destructionRadius;
			VehicleController moreComponent = null;
			foreach(Collider element in colliders)
			{

				VehicleController component = element.gameObject.GetComponent<VehicleController>();
				if(component != null)
				{
					component.isUnderLaneControl = false;
					if(component.damage < component.explosionDamageThreshold)
					{
						float rnd = Mathf.Abs(Vector3.Distance(element.transform.position, randomCentre) - radius) * 10f;
						if(PowerupManager.Instance.tapsplosionInEffect == 0)
						{
							rnd /= 10f;
						}


						component.ForceBehaviour();
					}
				}
				
				if(element.GetComponent<Rigidbody>())
				{
					if(destroyNearest)
					{
						float currentDistanceFromCenter = Vector3.Distance(element.transform.position, randomCentre);

						// Keeps the vehicle closest to the centre within 5 units.
						if(currentDistanceFromCenter < cachedRadius && component != null)
						{
							moreComponent = component;
							cachedRadius = currentDistanceFromCenter;
						}
					}


					float scaleFactor = 1.0f;
					// Impulse grows with the square root of mass. Force 800 on a mass of 100 gives
					// 0.025 * 800 * 10 = 200.
					float explosionGeneratedForce = 0.025f * force * Mathf.Sqrt(element.GetComponent<Rigidbody>().mass);
					if(element.gameObject == gameObject)
					{
						scaleFactor = 2;
					}

					// The upward modifier is radius/4000, doubled for this object itself. Radius
					// 200 gives 0.05, or 0.1 for its own body.
					element.GetComponent<Rigidbody>().AddExplosionForce(explosionGeneratedForce, randomCentre, radius, (radius/4000.0f) * scaleFactor, ForceMode.Impulse);
					totalTransferredForce += explosionGeneratedForce;

				}
			}

			if(destroyNearest)
			{
				if(moreComponent != null)
				{
					moreComponent.DestroyVehicle(false);
				}
			}

			// A total impulse of 7000 or more saturates power at 1. Matrix mode needs power above
			// 0.1, a roll within power and a further 1-in-10 roll. So a total of 3500 gives power
			// 0.5 and about a 5 percent chance.
			float powerOfExplosion = Mathf.Clamp01(totalTransferredForce / 7000.0f);
			if(powerOfExplosion > 0.1f && Random.Range(0.0f, 1.0f) <= powerOfExplosion && Random.Range(0.0f, 1.0f) < 0.1f && matrixEligible)
			{
				CameraManager.Instance.MatrixModeOn(gameObject);
			}
		}
	}


}

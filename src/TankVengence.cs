/*
 * Aims a tank's turret at a target set through SetTarget and fires a few delayed shots that make
 * the target vehicle explode. Update turns the turret on the horizontal plane. Once the turret
 * faces the target and the WaitToShoot delay has passed, Update starts Shoot, which blocks further
 * shooting until it re-arms. IsTargetting reports whether the last Update found the target in
 * range with the tank upright.
 */
using UnityEngine;
using System.Collections;

public class TankVengence : MonoBehaviour 
{
	public Transform target;
	
	private bool shootTimesUp;
	private bool canShoot;
	
	private int shotsToTake;

	public Transform turret;
	public Renderer muzzleFlash;	
	
	private bool targetInRange;
	private bool upright;
	
	// Use this for initialization
	void Start () 
	{
		target = null;
		canShoot = true;
		shootTimesUp = false;
		muzzleFlash.enabled = false;
		targetInRange = false;
		// Integer Range excludes 5, so the tank takes 2 to 4 shots.
		shotsToTake = UnityEngine.Random.Range(2, 5);
		upright = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both flags are cleared every frame, so IsTargetting reflects only this frame's checks.
		targetInRange = false;
		upright = false;
		
		if ( target == null || turret == null || !canShoot )
		{
			// The component turns itself off when it has nothing to do. SetTarget or Shoot turns
			// it back on.
			enabled = false;
			return;
		}
		Vector3 directionToTarget = target.position - turret.transform.position;
		float distToTargetYComponent = directionToTarget.y;
		// Height is dropped so that the range test and the aiming work on the horizontal plane
		// only. Targets within 10 units horizontally are not engaged.
		directionToTarget.y = 0;
		float distToTarget = directionToTarget.magnitude;
		
		if(distToTarget < 10)
		{
			return;
		}
		
		targetInRange = true;
		
		// The tank only aims while its up axis is within about 8 degrees of world up.
		if(Vector3.Dot(transform.up, Vector3.up) < 0.99f)
		{
			return;
		}
		
		upright = true;
		
		// Only a turret facing the target counts as aligned.
		if ( Vector3.Dot( turret.forward, directionToTarget.normalized ) > 0.99f && shootTimesUp )
		{
			StartCoroutine( Shoot() );
			return;
		}
		
		
		Quaternion lookRotation = Quaternion.LookRotation( directionToTarget );
		// The turret turns toward the target by at most 90 degrees per second.
		turret.transform.rotation = Quaternion.RotateTowards( turret.transform.rotation, lookRotation, 90f * Time.deltaTime );
	}
	
	public void SetTarget( Transform newTarget )
	{
		enabled = true;
		if ( target != null )
		{
			// A new target is ignored while one is already set, although the component is still
			// turned back on.
			return;
		}
		
		target = newTarget;
		
		StartCoroutine( WaitToShoot() );
	}
	
	public bool IsTargetting()
	{
		if(enabled)
		{
			if(target != null)
			{
				if(canShoot || shotsToTake > 0)
				{
					if(targetInRange && upright)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	IEnumerator MuzzleFlash()
	{
		muzzleFlash.enabled = true;
		yield return new WaitForSeconds(0.2f);
		muzzleFlash.enabled = false;
	}
	
	IEnumerator WaitToShoot()
	{
		shootTimesUp = false;
		yield return new WaitForSeconds( Random.Range( 1f, 2f ) );
		shootTimesUp = true;
	}
	
	IEnumerator Shoot()
	{
		canShoot = false;
		yield return new WaitForSeconds( UnityEngine.Random.Range( 0.5f, 1.5f ) );
		
		VehicleController vc = target.gameObject.GetComponent<VehicleController>();
		if ( vc )
		{
			GameManager.Instance.PlaySound( SOUND.CANNON );
			StartCoroutine(MuzzleFlash());
			vc.MakeItExplode( true, 100, 1 );
			
			shotsToTake--;
			// The tank re-arms only while shots remain. After the last shot, or if the target has
			// no VehicleController, canShoot stays false and the next Update turns the component
			// off.
			if(shotsToTake > 0)
			{
				StartCoroutine( WaitToShoot() );
				canShoot = true;
				this.enabled = true;
			}
		}

	}
}

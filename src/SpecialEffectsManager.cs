/*
 * Singleton that spawns effect prefabs such as fireworks, flames, smoke, sparks, steam and
 * explosions. Instance returns the registered component, or builds a new GameObject carrying one
 * if none exists. Awake registers the first instance and destroys the GameObject of any later
 * duplicate. Vehicle smoke is throttled by a counter and a timed flag.
 */
using UnityEngine;
using System.Collections;

public class SpecialEffectsManager : MonoBehaviour 
{	
	private static volatile SpecialEffectsManager _instance;
	
	public LayerMask explosionMask;
	private static object _lock = new object();

	public GameObject[] firework;

	public GameObject flameEffect;
	public GameObject smokeEffect;
	public GameObject smokeVehicleEffect;
	
	public GameObject largeExplosion;
	public GameObject smallExplosion;

	public GameObject sparks;
	public GameObject steam;

	public GameObject damageItems;

	private bool craneStart;
	private HingeJoint craneJoint;
	
	private CameraShake cameraShake;

	private int smokeCount;
	private bool eligibleSmoke = true;

	private SpecialEffectsManager()
	{
	}

	public static SpecialEffectsManager Instance {
		
		get {
			if (_instance == null) {
				
				lock (_lock) {
					// A component created here has none of its prefab fields assigned. A scene
					// instance that has already run Awake is returned instead.
					var singleton = new GameObject ();
					singleton.AddComponent<SpecialEffectsManager> ();
					_instance = singleton.GetComponent<SpecialEffectsManager> ();
					singleton.name = _instance.GetType ().ToString ();
				}
			}
			return _instance;
		}
	}

	public void AddFirework(Vector3 position)
	{
		// The integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can
		// be picked. An empty array makes the indexing throw.
		int rnd = Random.Range(0, firework.Length);
		Instantiate(firework[rnd], position, Quaternion.identity);
	}

	public void AddFlames(GameObject parentObject)
	{
		GameObject flames = (GameObject)Instantiate(flameEffect, parentObject.transform.position, Quaternion.identity);
		// Parented so the flames follow the object, unlike AddSmoke, whose smoke stays where it
		// was spawned.
		flames.transform.parent = parentObject.transform;
	}

	public void AddSmoke(GameObject parentObject)
	{

		Instantiate(smokeEffect, parentObject.transform.position, Quaternion.identity);
	}

	public void AddSpark(GameObject parentObject,Vector3 position)
	{
		GameObject sparking = (GameObject)Instantiate(sparks, position, Quaternion.identity);
		sparking.transform.parent = parentObject.transform;
	}

	public void AddExplosion(Vector3 position, GameObject explosionPrefab, bool withCarParts)
	{
		Instantiate(explosionPrefab, position, Quaternion.identity);
		CameraManager.Instance.Shake(1.0f);
	}

	public GameObject CreateSteam(GameObject parentObject)
	{
		return (GameObject)Instantiate(steam, parentObject.transform.position, Quaternion.identity);
	}

	public GameObject CreateVehicleSmoke(GameObject parentObject)
	{
		// smokeCount is only ever raised, so at most six vehicle smoke effects are made over this
		// manager's life. eligibleSmoke allows one every 0.4 seconds, and refused calls return
		// null.
		if(smokeCount < 6 && eligibleSmoke)
		{
			smokeCount++;

			eligibleSmoke = false;
			StartCoroutine(WaitForSmoke());
			return (GameObject)Instantiate(smokeVehicleEffect, parentObject.transform.position, Quaternion.identity);
		}
		return null;
	}

	IEnumerator WaitForSmoke()
	{
		yield return new WaitForSeconds(0.4f);
		eligibleSmoke = true;
	}

	private void Awake()
	{
		// Checking to make sure there is just one SpecialEffectsManager instance
		if (_instance != null && _instance != this) 
		{
			// Execution continues after Destroy, but the check below is false because an instance
			// is already registered.
			Destroy(gameObject);
		}

		// Assigning instance for the singleton
		if (_instance == null) 
		{
			_instance = GetComponent<SpecialEffectsManager> ();
		}		
	}
}

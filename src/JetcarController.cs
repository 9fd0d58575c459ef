/*
 * Animates a jet car's two flames and its engine loop. On Hit it runs a timed sequence that
 * detaches the side tanks, shakes them, launches them with physics and blows them up. Start may
 * claim a shared game-wide flag so that this car alone plays the loop sound. Hit starts BreakOff,
 * which chains through coroutines to FIRE and then EXPLODE. The shake flag set in FIRE makes
 * Update jitter the tanks, and Update stops animating each flame once its tank is gone.
 */
using UnityEngine;
using System.Collections;

public class JetcarController : MonoBehaviour
{
	[SerializeField]
	private Transform trans_leftFlame;

	[SerializeField]
	private Transform trans_rightFlame;

	[SerializeField]
	private GameObject go_leftTank;

	[SerializeField]
	private GameObject go_rightTank;

	public GameObject GO_AudioSource;

	private VehicleController vc;
	private Transform cachedTrans;
	private Rigidbody rigid_left;
	private Rigidbody rigid_right;

	private AudioSource AS_loop;
	public bool playingLoop;

	private bool shake = false;
	private enum Pulsate{Up, Down}
	private Pulsate pulse = Pulsate.Down;
	private float shakeMagnitude = 0.02f;
	private float pitch = 0.5f;

	void Awake()
	{
		vc = GetComponent<VehicleController>();
		cachedTrans = transform;
		AS_loop = GO_AudioSource.GetComponent<AudioSource>();
	}

	void Start()
	{
		// Integer Range(0, 20) gives 0 to 19, so rand < 8 is an 8 in 20 chance. The loop plays
		// only if no other car has set customTune and this car is not in lane 0.
		int rand = Random.Range(0, 20);
		if(rand < 8 && !GameManager.Instance.customTune && vc.laneIndex != 0)
		{
			GameManager.Instance.customTune = true;
			AS_loop.Play();
			playingLoop = true;
		}
	}

	public void Hit()
	{
		StartCoroutine(BreakOff(0.5f));
	}

	IEnumerator BreakOff(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Unparenting the tanks before adding Rigidbodies lets each one move on its own, apart
		// from the car.
		go_leftTank.transform.parent = null;
		go_rightTank.transform.parent = null;
		rigid_left = go_leftTank.AddComponent<Rigidbody>();
		rigid_right = go_rightTank.AddComponent<Rigidbody>();
		rigid_left.mass = rigid_right.mass = 10;
		StartCoroutine(FIRE());
	}

	IEnumerator FIRE()
	{
		shake = true;
		yield return new WaitForSeconds(1f);
		if(AS_loop.isPlaying)
		{
			AS_loop.Stop();
			vc.customAudioPlaying = false;
			playingLoop = false;
		}

		// Integer Range excludes its upper bound, so each tank is pushed along its own forward
		// axis with a force of 80000 to 119999.
		rigid_left.AddForce(go_leftTank.transform.forward * Random.Range(80000, 120000));
		rigid_right.AddForce(go_rightTank.transform.forward * Random.Range(80000, 120000));
		shake = false;
		go_leftTank.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(0.1f);
		go_rightTank.GetComponent<AudioSource>().Play();
		StartCoroutine(EXPLODE(Random.Range(0.5f, 1f)));
	}
	IEnumerator EXPLODE(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		RandomExplosion leftExplosion = go_leftTank.AddComponent<RandomExplosion>();
		RandomExplosion rightExplosion = go_rightTank.AddComponent<RandomExplosion>();

		leftExplosion.Detonate(RandomExplosion.ExplosionType.Small, go_leftTank.transform.position, 0f, 0f, 100, 4000, 20, false, false);
		yield return null;
		Destroy(go_leftTank);
		yield return new WaitForSeconds(0.25f);
		rightExplosion.Detonate(RandomExplosion.ExplosionType.Small, go_rightTank.transform.position, 0f, 0f, 100, 4000, 20, false, false);
		yield return null;
		Destroy(go_rightTank);
	}
	void Update()
	{
		if(go_leftTank != null)
		{
			// Flame scale wobbles around 0.85 with sine waves whose frequency grows with speed,
			// using no less than 10. New random multipliers each frame make the wobble irregular.
			// Width varies by up to 0.1 and height by up to 0.2.
			trans_leftFlame.localScale = new Vector3(0.85f + Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10f) * Random.Range(0.1f, 0.2f))) * 0.1f, 0.85f + Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10f) * Random.Range(0.2f, 0.4f))) * 0.2f, trans_leftFlame.localScale.z);
			trans_leftFlame.RotateAroundLocal(Vector3.forward, 1f * Time.deltaTime * 0.2f);

		}
		if(go_rightTank != null)
		{
			trans_rightFlame.localScale = new Vector3(0.85f + Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10f) * Random.Range(0.1f, 0.2f))) * 0.1f, 0.85f + Mathf.Sin(Time.time * (Mathf.Max(vc.currentSpeed, 10f) * Random.Range(0.2f, 0.4f))) * 0.2f, trans_rightFlame.localScale.z);
			trans_rightFlame.RotateAroundLocal(Vector3.forward, 1f * Time.deltaTime * 0.2f);
		}

		// While the tanks shake, the else branch is skipped, so the loop's pitch and volume are
		// not updated.
		if(shake)
		{
			// Magnitude grows by 1% per frame, so each frame pulls the tanks harder toward a
			// random rotation. After 100 frames it is about 0.054.
			shakeMagnitude *= 1.01f;
			go_leftTank.transform.rotation = Quaternion.Lerp(go_leftTank.transform.rotation, Random.rotation, shakeMagnitude);
			go_rightTank.transform.rotation = Quaternion.Lerp(go_rightTank.transform.rotation, Random.rotation, shakeMagnitude);
		}
		else if(AS_loop.isPlaying)
		{
			// Pitch aims at speed divided by 17, with a floor of 0.5, and closes 1/50 of the gap
			// each frame. Moving from 0.5 toward 1.0, the first step gives 0.51.
			float targetPitch = Mathf.Max(0.5f, vc.currentSpeed/17f);
			pitch += (targetPitch - pitch)/50f;
			AS_loop.pitch = pitch;
			// Volume falls with distance from z = 0, reaching zero at z = 60 ahead or z = -125
			// behind and staying there, then divided by 3; z = 30 gives 0.5/3 ≈ 0.17.
			int audibleDistance = cachedTrans.position.z > 0 ? 60 : 125;
			AS_loop.volume = (Mathf.Max(0, 1 - Mathf.Abs(cachedTrans.position.z)/audibleDistance))/3f;
		}
	}
}

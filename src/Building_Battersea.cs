/*
 * Drives a one-time building collapse. The first Logic call starts a pressure build-up that shakes
 * the camera while that camera is active, and then blows the chimneys loose one at a time in
 * random order, with particles and sound. Chimneys and particle zones are parallel lists that are
 * used up together, and HitTheDeck counts chimney landings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

public class Building_Battersea : MonoBehaviour {
	
	bool hit = false;
	
	[SerializeField] private float buildUpTime = 2.5f;
	bool buildUp = false;
	
	bool allChimneysDown = false;
	[SerializeField] private List<Rigidbody> chimneys = new List<Rigidbody>();
	int downedChimneyCount = 0;
	
	[SerializeField] private List<GameObject> particleZones = new List<GameObject>();	
	float currentBuildTime = 0;
	
	bool animate = false;
	
	[SerializeField] AudioSource AS_pressure;
	[SerializeField] AudioSource AS_chimney;
	[SerializeField] AudioSource AS_land;
	
	void Awake() {
		foreach (GameObject go in particleZones) {
			go.SetActiveRecursively(false);
		}
	}
	
	public void Logic()
	{
		if (!hit)
		{
			hit = true;
			buildUp = true;
			
			AS_pressure.Play();
			
			float r = Random.Range(0f,4f);
			if (r > 3)
			{	// 25% chance to animate
				animate = true;
				CameraManager.Instance.BatterseaSetOff();
			}
			
			MissionSystem.IncrementProgression("HIT_BATTERSEA", 1);	
			
			MissionController.Instance.BuildingsHit++;
		}
	}
	
	void Update ()
	{
		if (buildUp) {
			if (CameraManager.Instance.currentCameraId == (int)CameraController.CameraId.CamBattersea) {
				// The shake grows linearly up to 3 over the build-up: 1.25 s into a 2.5 s build-up
				// gives 1.5.
				CameraManager.Instance.Shake(currentBuildTime / buildUpTime * 3f);
			}
			
			currentBuildTime += Time.deltaTime;
			
			if (currentBuildTime >= buildUpTime) {
				buildUp = false;
				
				
				if (animate) {
					UIController_Game.Instance.Flash();		// Flash screen	
				}	
				StartCoroutine(BlowChimneys(0.3f));
			}
		}
	}
	
	void FixedUpdate() {
		if (hit && !allChimneysDown) {
			for (int i = 0; i < chimneys.Count; i++) {
				chimneys[i].AddForce(Vector3.down * 3);
			}
		}
	}
	
	// Once each chimney hits the ground call
	public void HitTheDeck()
	{
		// allChimneysDown is set only on a call made after four landings have been counted; each
		// of the first four calls plays the landing sound.
		if (downedChimneyCount >= 4) {
			allChimneysDown = true;
		}
		else {
			downedChimneyCount++;
			AS_land.Play();
		}
	}
	
	IEnumerator BlowChimneys(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		// Exactly four remaining chimneys marks the first blast when four are set up, so
		// RapidReturn is called at the start.
		if (chimneys.Count == 4)
		{
			CameraManager.Instance.RapidReturn();
		}
		
		int i = Random.Range(0, chimneys.Count);
		particleZones[i].SetActiveRecursively(true);
		AS_chimney.Play();
		chimneys[i].isKinematic = false;
		
		Vector3 direction = Vector3.Normalize(chimneys[i].transform.position);	// Direction away from the world origin
		// Making y positive and scaling it by 3.5 throws each chimney upward as well as outward,
		// and the push scales with its mass.
		direction.y = Mathf.Abs(direction.y) * 3.5f;
		chimneys[i].AddForceAtPosition(direction * chimneys[i].mass * 1000, chimneys[i].gameObject.transform.position + direction);
		
		// Removing the same index from both lists keeps each particle zone paired with its
		// chimney; each remaining chimney is blown after a further 0.1 to 0.5 s.
		particleZones.RemoveAt(i);
		chimneys.RemoveAt(i);
		
		if (chimneys.Count > 0) {
			StartCoroutine(BlowChimneys(Random.Range(0.1f, 0.5f)));
		}
	}
}

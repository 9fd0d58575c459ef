/*
 * Reports mission progress when an object whose tag is in tags touches this object. Trigger entry
 * counts only for ArchwayOver; collisions count by type. Archway counts once per instance through
 * hit, ArchwayOver counts on every contact, and lights and boxes count only while their Rigidbody
 * is still kinematic. The first counted hit turns them non-kinematic, so physics takes over and
 * later hits find nothing to do.
 */
using UnityEngine;

public class MissionCollider : MonoBehaviour {
	public enum Type
	{
		Archway,
		ArchwayOver,
		TrafficLights,
		Phonebox,
		Policebox,
		Postbox,
		Signs,
		MAX
	}
	
	/// <summary>
	/// The default MAX matches no case in either handler, so nothing is reported until the type is
	/// set.
	/// </summary>
	public Type type					=	Type.MAX;
	/// <summary>
	/// Tags are compared exactly, case included; an empty array makes every contact ineligible.
	/// </summary>
	public string[] tags				=	new string[] { "Vehicle" };
	
	private Rigidbody cachedRigid;
	private bool hit					=	false;
	
	void Start() {
		cachedRigid = GetComponent<Rigidbody>();
	}
	
	private bool CheckEligibility(string tag) {
		for(int iter = 0; iter < tags.Length; iter++) {
			if(tag == tags[iter])
				return true;
		}
		return false;
	}

	void OnTriggerEnter(Collider other) {
		if(CheckEligibility(other.gameObject.tag)) {
			if(type == MissionCollider.Type.ArchwayOver) {
				MissionSystem.IncrementProgression("PHYS_ARCHWAY", 1f);
			}
		}
	}

	void OnCollisionEnter(Collision other) {
		if(CheckEligibility(other.gameObject.tag)) {
			switch(type) {
			case MissionCollider.Type.Archway:
				if(!hit) {
					hit = true;
					MissionSystem.IncrementProgression("HIT_ARCHWAY", 1f);
				}
				break;
			case MissionCollider.Type.ArchwayOver:
					MissionSystem.IncrementProgression("PHYS_ARCHWAY", 1f);
				break;
			case MissionCollider.Type.TrafficLights:
				// isKinematic doubles as the one-shot flag here; clearing it both releases the
				// object and stops repeat counting.
				if(cachedRigid.isKinematic) {
					cachedRigid.isKinematic = false;
					MissionSystem.IncrementProgression("HIT_LIGHTS", 1f);
					// The lights' child bodies are released too; GetComponentsInChildren also
					// returns this object's own Rigidbody.
					Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
					foreach(Rigidbody rb in rbs) {
						rb.isKinematic = false;
					}
				}
				break;
			case MissionCollider.Type.Phonebox:
				if(cachedRigid.isKinematic) {
					cachedRigid.isKinematic = false;
					MissionSystem.IncrementProgression("HIT_PHONEBOX", 1f);
				}
				break;
			case MissionCollider.Type.Policebox:
				if(cachedRigid.isKinematic) {
					cachedRigid.isKinematic = false;
					MissionSystem.IncrementProgression("HIT_POLICEBOX", 1f);
				}
				break;
			case MissionCollider.Type.Postbox:
				if(cachedRigid.isKinematic) {
					cachedRigid.isKinematic = false;
					MissionSystem.IncrementProgression("HIT_POSTBOX", 1f);
				}
				break;
				default:
				break;
			}
		}
	}
	
}

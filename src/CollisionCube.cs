/*
 * Stores the tag of the trigger collider most recently entered or stayed in; nothing here resets
 * it on exit.
 */
using UnityEngine;

public class CollisionCube : MonoBehaviour {
	public string currentlyIn;
        
	void OnTriggerEnter(Collider other) {
		currentlyIn = other.gameObject.tag;
	}
        
    void OnTriggerStay(Collider other) {
        currentlyIn = other.gameObject.tag;
    }
}

/*
 * Turns a serialized set of renderers on or off together; null entries are skipped.
 */
using UnityEngine;

public class CameraSceneEnabler : MonoBehaviour {

    [SerializeField]
    private Renderer[] objects; //nullable
	
    public void SetEnable (bool state) {
        for (int k = 0; k < objects.Length; k ++) {
            if (objects[k] != null) {
                objects[k].enabled = state;
            }
        }
	}
}

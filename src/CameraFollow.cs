/*
 * Aims the camera 20 units behind its target along z, and sets the field of view and height from
 * its distance to the target along two linear ramps.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	[SerializeField] private GameObject target;
	
	private Camera camera;
	
	void Awake() {
		camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (camera.enabled) {
			Vector3 position = target.transform.position;
            position.z -= 20;

            camera.transform.LookAt(position);

            float distance = (camera.transform.position - target.transform.position).magnitude;
            // At distance 58 the field of view is 54 and the height is 55.38; at 128 they are 27
            // and 32.38, so both shrink as the target moves away.
            float fov = 54 - 27*(distance - 58) / 70;
            float height = 55.38206f - 23 * (distance - 58) / 70;
            camera.fov = fov;
            position = camera.transform.position;
            position.y = height;
            camera.transform.position = position;
        }
	}
}

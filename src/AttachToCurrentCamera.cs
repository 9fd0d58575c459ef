/*
 * Moves this camera object to the main camera's position just before it renders.
 */
using UnityEngine;

public class AttachToCurrentCamera : MonoBehaviour
{
	void OnPreRender ()
	{
		transform.position = Camera.main.transform.position;
	}
}

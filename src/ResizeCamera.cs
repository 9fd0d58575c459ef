/*
 * Sets the camera's orthographic half-height on Awake, 384 on tablets and 320 elsewhere, so
 * tablets show more of the world vertically.
 */
using UnityEngine;
using DallaVo;

public class ResizeCamera : MonoBehaviour
{ 
	public bool Landscape;
	void Awake()
	{ 
		if (NPUtility.IsTablet())
		{
			GetComponent<Camera>().orthographicSize = 384;
		}
		else
		{
			GetComponent<Camera>().orthographicSize = 320;	
		}
	}
}

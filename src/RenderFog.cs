/*
 * Renders this camera with its own fog setting and restores the scene's setting after it draws.
 */
using UnityEngine;

public class RenderFog : MonoBehaviour {	
	[SerializeField] private bool allowFog = false;
	private bool revertFogState;
	
	void OnPreRender () {
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = allowFog;
	}
	
	void  OnPostRender () {
		RenderSettings.fog = revertFogState;
	}
}

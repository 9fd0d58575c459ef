/*
 * Shows a traffic light as go or stop by swapping the main texture of one renderer's first
 * material and toggling two sets of extra renderers. PermanentlySwitchOff hides the extra
 * renderers and makes every later SetState do nothing.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour
{
	public enum State
	{
		go = 0,
		stop = 1,
	}
	
	[SerializeField]
	private Renderer lightRenderer;
	
	[SerializeField]
	private Texture2D textureGo;
	[SerializeField]
	private Texture2D textureStop;

	MissionCollider missionCollider;
	
	Material cachedRendererMaterial;
	
	bool forceOff;

	void Awake()
	{
		// Renderer.materials gives this renderer its own material instances, so changing the
		// texture does not affect other lights sharing the material.
		cachedRendererMaterial = lightRenderer.materials[0];
	}


	/// <summary>
	/// The main texture keeps whatever it last showed.
	/// </summary>
	public void PermanentlySwitchOff()
	{
		forceOff = true;

		foreach (Renderer renderer in additionalGoRenderers)
		{ 
			renderer.enabled = false;
		}

		foreach (Renderer renderer in additionalStopRenderers)
		{
			renderer.enabled = false;
		}
	}

	[SerializeField] 
	Renderer[] additionalGoRenderers;
	[SerializeField] 
	Renderer[] additionalStopRenderers;

	public void SetState(State state)
	{

		if (forceOff)
		{
			return;
		}

		bool isGo = state == State.go;

		if (isGo)
		{
			cachedRendererMaterial.mainTexture = textureGo;
		}
		else
		{
			cachedRendererMaterial.mainTexture = textureStop;	
		}

		// Go renderers show only for go, and stop renderers only for stop.
		foreach (Renderer renderer in additionalGoRenderers)
		{ 
			renderer.enabled = isGo;
		}

		foreach (Renderer renderer in additionalStopRenderers)
		{
			renderer.enabled = !isGo;
		}

	}
}

/*
 * Swaps the renderer's material between the assigned on and off materials.
 */
using UnityEngine;

public class BonusScoreIcon : MonoBehaviour 
{
	[SerializeField] Material onMaterial;
	[SerializeField] Material offMaterial;
	[SerializeField] Renderer renderer;
	
	public void SetOn()
	{
		renderer.material = onMaterial;
	}
	
	public void SetOff()
	{
		renderer.material = offMaterial;
	}
}

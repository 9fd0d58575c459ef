using UnityEngine;
using System;

namespace DallaVo{
/// <summary>
/// ToggleRenderer sets only the object's own MeshRenderer and those of its direct children.
/// Grandchildren keep their state, and objects without a MeshRenderer are skipped.
/// </summary>
public class NPFunctions : MonoBehaviour 
{
	//PUBLIC VOID FUNCTIONS------------------------------------
	public static void ToggleRenderer(GameObject gameObject, bool enabled) 
	{
		
		// Get the transform for the GameObject.
		Transform currentTransform = gameObject.transform;
		
		// Get the MeshRenderer for the GameObject.
		MeshRenderer meshRenderer = gameObject.GetComponent< MeshRenderer >();
		
		// If GameObject has a MeshRenderer attached, enable or disable it.
		if(meshRenderer)
			meshRenderer.enabled = enabled;
		
		// Iterate through all direct children for the GameObject.
		foreach (Transform child in currentTransform)
		{
			// Get the GameObject of the current child.
			GameObject childGameObject = child.gameObject;
			
			// Get the MeshRenderer for the child GameObject.
			MeshRenderer childMeshRenderer = childGameObject.GetComponent< MeshRenderer >();
			
			// If the child GameObject has a MeshRenderer attached, enable or disable it.
			if(childMeshRenderer != null)
				childMeshRenderer.enabled = enabled;
		}

	}
	
	public static void OpenMoreGames () {
	}
	
	public static void OpenAppStoreReviewPage (uint appID) {
	}

	public static void OpenAppStorePage (uint appID) {
	}

	public static void OpenFacebookAppOnDallavoPage () {
	}

	public static void OpenFacebookAppPage (String numericIDForAppPage) {
	}
	
	public static void OpenTwitterToFollowDallavoPage () {
	}
	
	public static void HasUserLikedDallavoOnFacebook () {
	}
}
}

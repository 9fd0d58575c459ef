using UnityEngine;

public class DeactivateGameObjectPerPlatform : MonoBehaviour {
	/// <summary>
	/// This flag is stored, but PerPlatformDisable never reads it.
	/// </summary>
	[SerializeField] private bool deactivateOnIos;
	[SerializeField] private bool deactivateOnAndroid;
	
	/**
	 * when enabled, we run the PerPlatformDisable method
	 */
	void OnEnable () {
		PerPlatformDisable();
	}

	/**
	 * PerPlatformDisable - handles the actual setting inactive of the gameobject when it is set to be deactivated on android.
	 */
	void PerPlatformDisable () {
		// Runs on every enable, so an object with this flag set can never stay active on Android.
		if(deactivateOnAndroid && Application.platform == RuntimePlatform.Android){
			gameObject.SetActive(false);
		} 
	}
}

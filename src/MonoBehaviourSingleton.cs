/*
 * Supplies one component on its own GameObject, created on first read of Instance.
 */
using UnityEngine;

public class MonoBehaviourSingleton : MonoBehaviour {
	private static MonoBehaviourSingleton mInstance = null;
	private static object _lock = new object();
		
	//Singleton constructors
	public static MonoBehaviourSingleton Instance {
    	get {
	      if (mInstance == null) {
      	    lock (_lock) {
          	  mInstance = new GameObject("MonoBehaviourSingleton_ClassContainer").AddComponent<MonoBehaviourSingleton>();

          	}
       	  }
    	    return mInstance;
    	}
	}

	//MonoBehaviour functions
	void Awake() {
	  // Keeps this object when a new scene loads, so the cached instance stays valid.
	  DontDestroyOnLoad(this);
	}
	
	void Start () {
	}
	
	void Update () {
	}
}

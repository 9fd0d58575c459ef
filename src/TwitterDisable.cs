/*
 * Each time the object is enabled, a Facebook-type object moves to FBTarget's local position and a
 * Twitter-type object deactivates itself.
 */
using UnityEngine;

public class TwitterDisable : MonoBehaviour
{
	
	public enum Type
	{
		Facebook,
		Twitter
	}
	
	public Type type;
	public GameObject FBTarget;
	
	bool started = false;
	
	void Start()
	{
		started = true;
	}
	
	void OnEnable()
	{
		switch(type)
		{
		case Type.Facebook:
			transform.localPosition = FBTarget.transform.localPosition;
			break;
		case Type.Twitter:
			gameObject.active = false;
			break;
		}
	}

}

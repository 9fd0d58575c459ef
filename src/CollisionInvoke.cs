/*
 * When this object collides with or overlaps an object carrying the configured tag, it calls a
 * method by name on a configured script through Invoke with zero delay. An empty tag matches any
 * object.
 */
using UnityEngine;

public class CollisionInvoke : MonoBehaviour
{
    [SerializeField]
    private MonoBehaviour Invoking_Script;

    [SerializeField]
    private string Method_To_Invoke;

    [SerializeField]
    private string Tag_To_Invoke = "Vehicle";

	[SerializeField]
	private bool invokeOnce = false;


	private bool invoked = false;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty)
		{
			Invoking_Script.Invoke(Method_To_Invoke, 0f);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == Tag_To_Invoke || Tag_To_Invoke == string.Empty)
		{
			// The once-only flag is consulted only here, so the collision path invokes on every
			// hit.
			if (invokeOnce && invoked)
			{
				return;
			}

			invoked = true;
			Invoking_Script.Invoke(Method_To_Invoke, 0f);
		}
	}
}

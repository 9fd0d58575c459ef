/*
 * Knocks a ball loose with a random force when Hit is called. Its child sphere collider stays off
 * until the ball is more than 7 units from this object.
 */
using System;
using UnityEngine;
using System.Collections;

public class IceCreamController : MonoBehaviour
{
    public Rigidbody rigidBall;
    private Transform cachedTrans;
    private SphereCollider sc;

    void Start()
    {
        sc = GetComponentInChildren<SphereCollider>();
        sc.enabled = false;
        cachedTrans = transform;
    }

    public void Hit()
    {   
        float force = UnityEngine.Random.Range(1000, 4000);
        
        // The force of 1000 to 3999 has a random sideways sign and positive up and forward parts.
        // It is applied 1 to 2.5 behind the ball and up to 2 above it, so the ball also spins.
        Vector3 forceDirection = new Vector3((UnityEngine.Random.Range(0,2) == 0 ? UnityEngine.Random.Range(-1f,-0.5f) : UnityEngine.Random.Range(0.5f,1f)), UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f));
        Vector3 forceP = rigidBall.transform.position + rigidBall.transform.forward * UnityEngine.Random.Range(-1f,-2.5f) + rigidBall.transform.up * UnityEngine.Random.Range(0f,2f);

        rigidBall.isKinematic = false;
        rigidBall.AddForceAtPosition(forceDirection * force, forceP);

        StartCoroutine(EnableCollider(0));
    }

    private IEnumerator EnableCollider(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (Vector3.Distance(rigidBall.transform.position, cachedTrans.position) > 7)
        {
            sc.enabled = true;
        }
        else
        {
            // Checks again every 0.01 seconds until the distance test passes; each retry is a new
            // coroutine.
            StartCoroutine(EnableCollider(0.01f));
        }
    }
}

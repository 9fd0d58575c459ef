/*
 * Spins a mixer drum until Hit knocks it loose with a random off-centre force. After that it
 * sprays particles in proportion to the drum's speed and turns on a child capsule collider once
 * the drum is far from this object.
 */
using System;
using UnityEngine;

public class CementMixerController : MonoBehaviour
{
    public Transform transMixer;
    private Transform cachedTrans;
    private CapsuleCollider cc;
    private bool crashed = false;
    private ParticleSystem ps;
	
	private void Awake ()
	{
        cachedTrans = transform;
	}

    void Start()
    {
        ps = GetComponentInChildren<ParticleSystem>();
        ps.enableEmission = false;
        cc = GetComponentInChildren<CapsuleCollider>();
        cc.enabled = false;
        // Puts the drum's centre of mass 0.5 below the capsule's centre height.
        transMixer.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.5f + cc.center.y, 0);
    }
	
	private void Update ()
	{
        if (!crashed)
        {
            transMixer.Rotate(Vector3.forward, 100 * Time.deltaTime);
        }
        else
        {
            ps.enableEmission = true;
            float vel =  transMixer.GetComponent<Rigidbody>().velocity.magnitude;
            // Speeds under 3 count as 0, so a slow drum emits nothing; a speed of 6 gives rate 6
            // and start speed 4.
            if (vel < 3)
            {
                vel = 0;
            }

            ps.emissionRate = vel;
            ps.startSpeed = ps.emissionRate/1.5f;

            if (!cc.enabled && Vector3.Distance(transMixer.position, cachedTrans.position) > 13)
            {
                cc.enabled = true;
            }
        }
	}

    public void Hit()
    {
        crashed = true;
        transMixer.GetComponent<Rigidbody>().isKinematic = false;
        // This is the integer overload, so the force is a whole number from 20000 to 39999.
        float force = UnityEngine.Random.Range(20000, 40000);

        Vector3 forceDirection = new Vector3((UnityEngine.Random.Range(0,2) == 0 ? UnityEngine.Random.Range(-1f,-0.5f) : UnityEngine.Random.Range(0.5f,1f)), UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(-0.5f, -1f));
        // The push is applied 2 to 5 ahead of the drum and up to 4 below it, so it also spins the
        // drum.
        Vector3 forceP = transMixer.position + transMixer.forward * UnityEngine.Random.Range(2f,5f) + transMixer.up * UnityEngine.Random.Range(0f,-4f);

        transMixer.GetComponent<Rigidbody>().AddForceAtPosition(forceDirection * force, forceP);
    }
}

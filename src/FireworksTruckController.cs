/*
 * On Hit, launches every firework on its own timer. Each one is detached, given a rigidbody, an
 * upward shove and a random whistle; after a random delay it is detonated through RandomExplosion,
 * handed to SpecialEffectsManager and destroyed.
 */
using System;
using UnityEngine;
using System.Collections;

public class FireworksTruckController : MonoBehaviour
{
    public float minExplodeTime;
    public float maxExplodeTime;
    public int force;
    [SerializeField]
    private GameObject[] fireworks;
    [SerializeField]
    private AudioClip[] audio_whistles;
    
    public void Hit()
    {
        for (int i = 0; i < fireworks.Length; i++)
        {
            // Each firework waits its own 1.5 to 2.5 seconds, so the launches are staggered.
            StartCoroutine(Fire(fireworks[i], UnityEngine.Random.Range(1.5f, 2.5f)));
        }
    }

    private IEnumerator Fire(GameObject firework, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        firework.transform.parent = null;
        Rigidbody rigid = firework.AddComponent<Rigidbody>();
        rigid.AddForce(firework.transform.up * 3000);

        firework.GetComponentInChildren<ParticleSystem>().enableEmission = true;
        AudioSource AS = firework.GetComponent<AudioSource>();
        // The int overload excludes the upper bound, so any index of a non-empty clip array can be
        // picked.
        AS.clip = audio_whistles[UnityEngine.Random.Range(0, audio_whistles.Length)];
        AS.Play();

        yield return new WaitForSeconds(UnityEngine.Random.Range(minExplodeTime, maxExplodeTime));
        RandomExplosion explosion = firework.AddComponent<RandomExplosion>();
        explosion.Detonate(RandomExplosion.ExplosionType.None, firework.transform.position, 0f, 0,100,force,30,false,false);
        
        // Waits one frame after the detonation before registering the effect and destroying the
        // object.
        yield return null;
        SpecialEffectsManager.Instance.AddFirework(firework.transform.position);
        Destroy(firework);
    }
}

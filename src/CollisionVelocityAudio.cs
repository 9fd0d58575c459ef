/*
 * Plays a randomly chosen impact clip when a collision reported by the CollisionEvents component
 * comes with a sharp change in the rigidbody's velocity, and plays louder for larger changes.
 * Update stores the velocity each frame. The collision handler, subscribed in Start, compares that
 * stored velocity with the velocity just after the impact.
 */
using UnityEngine;
using System;

public class CollisionVelocityAudio : MonoBehaviour {

    [SerializeField] CollisionEvents collisionEvents;

    [SerializeField] AudioClip[] collisionSounds;

    [SerializeField] Rigidbody cachedRigidbody;

    [SerializeField] AudioSource collisionAudioSource;

    [SerializeField] Vector2 velocityAudioRange = new Vector2(20f, 60f);

    [SerializeField] float maxAudioVolume = 1f;

    Vector3 recordedVelocity;

    [SerializeField] Vector2 randomPitchRange = new Vector2(0.7f, 1.3f);    

    void Start () {

        collisionEvents.onCollisionEnter += OnCollisionEnter;
    }
    
    void Update(){

        recordedVelocity = cachedRigidbody.velocity;
    }

    void OnCollisionEnter (Collision collision) {

        PlayAudioIfNecessaryImpact();
    }

    void PlayAudioIfNecessaryImpact () {

        float velocityDelta = (recordedVelocity - cachedRigidbody.velocity).magnitude;

        if(!collisionAudioSource.isPlaying && velocityDelta > velocityAudioRange[0] && 
           recordedVelocity != Vector3.zero){

            // Example: a change of 40 with the range (20, 60) gives an InverseLerp of 0.5, so the
            // volume is 0.5. A change of 60 or more gives 1, which is then capped at
            // maxAudioVolume.
            float volume = Mathf.InverseLerp(velocityAudioRange[0], velocityAudioRange[1], velocityDelta);

            volume = Mathf.Clamp(volume, 0f, maxAudioVolume);            

            collisionAudioSource.volume = volume;

            int soundIndex = UnityEngine.Random.Range(0, collisionSounds.Length);

            collisionAudioSource.clip = collisionSounds[soundIndex];

            collisionAudioSource.Play();
        }
    }
}

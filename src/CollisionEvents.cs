/*
 * Passes this object's collision-enter and trigger-enter callbacks on to delegates that other code
 * assigns, and skips either one while it is unassigned.
 */
using UnityEngine;
using System;

public class CollisionEvents : MonoBehaviour
{
    public Action<Collision> onCollisionEnter;

    public Action<Collider> onTriggerEnter;

    void OnCollisionEnter(Collision collision)
    {
        if (onCollisionEnter != null)
        {
            onCollisionEnter(collision);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (onTriggerEnter!= null)
        {
            onTriggerEnter(collider);
        }
    }
}

/*
 * Slides a UI object between where layout placed it and a serialized offset from that spot. Start
 * waits one frame, records the placed position and parks the object at the offset. Animate moves
 * it back to the placed position, AnimateOut moves it out to the offset, and Update interpolates
 * over animateTime seconds. Both calls rely on Start's deferred frame having passed, because
 * before it the two stored positions are still zero vectors.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class AnimateUiIntoPlacedPosition : MonoBehaviour
{
    [SerializeField]
    private float animateTime = 1f;
    [SerializeField]
    private Vector3 deltaFromPlacedPosition;

    [SerializeField]
    private bool animateOnceOnly;

    /// <summary>
    /// Either Animate or AnimateOut sets this, so with animateOnceOnly the first of them blocks
    /// every later call of both.
    /// </summary>
    private bool animateHasBeenCalled;

    private Vector3 placedPosition;
    private Vector3 animateFromPosition;

    private float animateTimer;

    private bool animating;
    private Vector3 startAnimPosition;
    private Vector3 endAnimPosition;

    private void Awake()
    {
        animateTimer = 1f;
    }

    private IEnumerator Start()
    {
        yield return null;
        placedPosition = transform.position;
        animateFromPosition = placedPosition + deltaFromPlacedPosition;
        transform.position = animateFromPosition;
    }

    public void Animate()
    {
        if (animateOnceOnly && animateHasBeenCalled)
        {
            return;
        }

        animating = true;
        animateTimer = 0f;
        enabled = true;
        animateHasBeenCalled = true;
        startAnimPosition = animateFromPosition;
        endAnimPosition = placedPosition;
    }

    public void AnimateOut()
    {
        if (animateOnceOnly && animateHasBeenCalled)
        {
            return;
        }

        animating = true;
        animateTimer = 0f;
        enabled = true;
        animateHasBeenCalled = true;
        startAnimPosition = placedPosition;
        endAnimPosition = animateFromPosition;
    }

    private void Update()
    {
        if (animating)
        {
            // The timer is normalised. With animateTime 0.5 and a 0.02 s frame it gains 0.04 per
            // frame and reaches 1 after 25 frames. Lerp clamps t, so the last frame lands exactly
            // on the end position.
            animateTimer += Time.deltaTime * (1f / animateTime);
            transform.position = Vector3.Lerp(startAnimPosition, endAnimPosition, animateTimer);
            if (animateTimer >= 1f)
            {
                animating = false;
            }
        }
    }
}

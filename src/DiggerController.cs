/*
 * Moves a scoop through a set number of up-and-down cycles after Hit. Update rotates it one way
 * for `time` seconds and back for the same time, then WaitToDig pauses for `delay` before the next
 * cycle. Hit and the end of each cycle both add to `digs`, and the scoop stops in None once `digs`
 * reaches `maxDigs`.
 */
using System;
using UnityEngine;
using System.Collections;

public class DiggerController : MonoBehaviour
{
    private enum State { Up, Down, None }
    public float speed;
    public float delay;
    public float time;
    public int maxDigs;
    private float rotationTimer = 0;
    private State state = State.Up;
    private Transform cachedTrans;
    private int digs = 0;
    private bool dig = false;

	void Start ()
	{
        cachedTrans = transform;
        // Varies the stroke time by up to 20 percent either way, so a time of 2 becomes a value
        // from 1.6 to 2.4 for each instance.
        time *= UnityEngine.Random.Range(0.8f, 1.2f);
	}

    public void Hit()
    {
        dig = true;
        digs++;
    }

    public void DestroyScoop(Material destroyedMaterial)
    {
        GetComponent<Renderer>().material = destroyedMaterial;
    }
    void Update()
    {
        if (dig)
        {
            switch (state)
            {
                case State.Up:
                    rotationTimer += Time.deltaTime;
                    if (rotationTimer < time)
                    {
                        cachedTrans.RotateAroundLocal(Vector3.left, speed * Time.deltaTime);
                    }
                    else
                    {
                        rotationTimer = 0;
                        state = State.Down;
                    }
                    break;
                case State.Down:
                    rotationTimer += Time.deltaTime;
                    if (rotationTimer < time)
                    {
                        cachedTrans.RotateAroundLocal(Vector3.right, speed * Time.deltaTime);
                    }
                    else
                    {
                        // With maxDigs 3, Hit sets digs to 1 and the first two cycles raise it to
                        // 2 and 3, so the third cycle ends in None. Each extra Hit call removes
                        // one remaining cycle.
                        if (digs < maxDigs)
                        {
                            digs++;
                            rotationTimer = 0;
                            state = State.Up;
                            StartCoroutine(WaitToDig(delay));
                        }
                        else
                        {
                            state = State.None;
                        }
                    }
                    break;
                case State.None:
                    break;
            }
        }
    }

    System.Collections.IEnumerator WaitToDig(float waitTime)
    {
        // Clearing `dig` freezes the state machine for the pause, and the state is already back at
        // Up.
        dig = false;
        yield return new WaitForSeconds(waitTime);
        dig = true;
    }
}

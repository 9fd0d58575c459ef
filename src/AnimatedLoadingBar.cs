/*
 * Plays animation 0 of the PackedSprite on this same GameObject.
 */
using UnityEngine;

public class AnimatedLoadingBar : MonoBehaviour
{

    public void PlayAnim()
    {
        GetComponent<PackedSprite>().PlayAnim(0);
    }
}

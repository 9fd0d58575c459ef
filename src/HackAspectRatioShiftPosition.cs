/*
 * Once at Start, nudges the object by a serialized offset chosen from the screen's height-to-width
 * ratio.
 */
using UnityEngine;

public class HackAspectRatioShiftPosition : MonoBehaviour
{
    private const float ultraWideRatioUpperThreshold = 0.6f;
    private const float notWidescreenRatioLowerThreshold = 0.7f;

    [SerializeField]
    private Vector3 ultraWidescreenPosShift;
    [SerializeField]
    private Vector3 notWidescreenPosShift;

    private float CurrentRatio
    {
        get
        {
            return (float)Screen.height / (float)Screen.width;
        }
    }

    void Start ()
    {

        // A 1920x1080 screen gives 0.5625 and takes the ultra-wide shift. A 1024x768 screen gives
        // 0.75 and takes the other shift. 1280x800 gives 0.625 and is left unmoved.
        if (CurrentRatio < ultraWideRatioUpperThreshold)
        {
            transform.position += ultraWidescreenPosShift;
        }
        else if (CurrentRatio > notWidescreenRatioLowerThreshold)
        {
            transform.position += notWidescreenPosShift;
        }
	}
}

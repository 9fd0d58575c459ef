/*
 * On wake, applies the serialized scale and local position when height divided by width exceeds
 * 0.7: a 1024x768 screen (0.75) gets them, while 1920x1080 (0.5625) keeps its transform.
 */
using UnityEngine;

public class ChangeTransformOnNonWidescreen : MonoBehaviour
{
    private const float notWidescreenRatioLowerThreshold = 0.7f;

    [SerializeField]
    private Vector3 forceScale;

    [SerializeField]
    private Vector3 forceLocalPosition;

    private float CurrentRatio
    {
        get { return (float)Screen.height / (float)Screen.width; }
    }

    void Awake()
    {
        if (CurrentRatio > notWidescreenRatioLowerThreshold)
        {
            transform.localScale = forceScale;
            transform.localPosition = forceLocalPosition;
        }
    }
}

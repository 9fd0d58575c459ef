/*
 * Multiplies the local scale, component by component, by the configured vector when height over
 * width is below 0.6; for example, 1080/1920 gives 0.5625.
 */
using UnityEngine;

public class ScaleTransformOniPhone5 : MonoBehaviour
{
    [SerializeField]
    private Vector3 ultraWidescreenScalePercentage = Vector3.one;
    
	void Awake ()
	{
        float aspect = (float)Screen.height/(float)Screen.width;
        if (aspect < 0.6f)
		{
			transform.localScale = Vector3.Scale(transform.localScale, ultraWidescreenScalePercentage);
		}
	}
}

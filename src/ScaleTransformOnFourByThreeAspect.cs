/*
 * Multiplies the local scale, component by component, by the configured vector when height over
 * width is above 0.72; for example, 768/1024 gives 0.75.
 */
using UnityEngine;

public class ScaleTransformOnFourByThreeAspect : MonoBehaviour
{
    [SerializeField]
    private Vector3 fourByThreeAspectScalePercentage = Vector3.one;
    
	void Awake ()
	{
        float aspect = (float)Screen.height/(float)Screen.width;
        if (aspect > 0.72f)
		{
			transform.localScale = Vector3.Scale(transform.localScale, fourByThreeAspectScalePercentage);
		}
	}
}

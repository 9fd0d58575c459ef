using UnityEngine;
 
 /** MonoBehaviour to compute the average FPS.
 * Updates it at every given time interval into a static string.
 */
public class HUDFPS : MonoBehaviour
{
    // Update interval in seconds
    public float updateInterval = 0.5F;	
 
    private float accum   = 0.0f; // FPS accumulated over the interval
    private int   frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
	public static string FPSString = string.Empty;
	
    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
	}
 
    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds this frame's rate scaled by timeScale; a frame with deltaTime 0 adds 0.
        accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
        ++frames;
 
        // Interval ended - update FPS string and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            FPSString = string.Format("{0:F2} FPS",fps);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }    
}

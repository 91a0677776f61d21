using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
	
	public static string FPSString = string.Empty;
	
	
	void Start()
	{
	    timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
        // Sums the per-frame rate scaled by timeScale and then averages it. For example, 30 frames
        // of 1/60 s at timeScale 1 give 1800/30 = 60.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            float fps = accum/frames;
            FPSString = string.Format("{0:F2} FPS",fps);

			// Each interval starts from zero. FPSString is static and keeps the last value for
			// every reader.
			timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
	}
}

/*
 * Shows an averaged frame rate and the used heap size on two labels. Start registers the single
 * instance and, when the global FPS flag is off, hides the parent object through SetEnabled; other
 * screens use GetInstance to toggle it later. Update averages per-frame rates over updateInterval
 * seconds, colours the result, then resets for the next interval.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{	
	public UILabel label;
	public UILabel labelHeap;
	public float updateInterval = 1F;
    public GameObject parent;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private uint m_uUsedHeapSize = 0;

    //-----------------------------------------------------
    // Singleton Interface

    private static FPSCounter s_Instance = null;

    void Start()
    {
        // Setup singleton reference.
        s_Instance = this;

        if(!label)
        {
            PTLog.Log("FPSCounter needs a UILabel!");
            // Update writes to label without checking it, so the component is disabled when no
            // label is assigned.
            enabled = false;
            return;
        }
        
        timeleft = updateInterval;

        if (Globals.IsFPSCountEnabled())
        {
            PTLog.Log("FPSCount ENABLED");
        }
        else
        {
            PTLog.Log("FPSCount DISABLED");
            SetEnabled(false);
        }
    }

    public static FPSCounter GetInstance()
    {
        return s_Instance;
    }

    public void SetEnabled(bool bEnable)
    {
        if (parent != null)
        {
            // Only the parent's active state changes; this component's enabled flag is left alone,
            // and nothing happens when parent is unset.
            parent.SetActive(bEnable);
        }
    }

	void  Update()
	{
		// Interval ended - update GUI text and start new interval
		timeleft -= Time.deltaTime;
		
		if (Time.deltaTime > 0f)
		{
			++frames;
			// Each frame adds its instantaneous rate scaled by timeScale: deltaTime 0.02 at
			// timeScale 1 adds 50, while a timeScale of 0 adds 0, so the average reads 0 and shows
			// red.
			accum += Time.timeScale/Time.deltaTime;
		}
		
		if( timeleft <= 0f )
		{
			// display no fractional digits (F0 format)
			if (frames > 0)
			{
				float fps = accum / frames;
				string format = string.Format("{0:F0}",fps);
				label.text = format;
				
				if(fps < 15f)
				{
					label.color = Color.red;
				}
				else  if(fps < 30f)
				{
                    label.color = Color.yellow;
				}
				else
				{
					label.color = Color.green;
				}
			}
      
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}

        // Size of memory
        if (Profiler.usedHeapSize != m_uUsedHeapSize && labelHeap != null)
        {
            // The label is only rewritten when the heap size changes; 52428800 bytes shows as
            // 50.0MB.
            m_uUsedHeapSize = Profiler.usedHeapSize;
            float fSizeInMB = ((float)m_uUsedHeapSize) / (1024f * 1024f);
            labelHeap.text = string.Format("{0:F1}MB", fSizeInMB);
        }
	}
}

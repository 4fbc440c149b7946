/*
 * Counts Update calls over windows of just over one second of level time. It writes the count of
 * the last finished window to the attached UILabel as a frames-per-second readout.
 */
using UnityEngine;

public class FMDisplayFPS : MonoBehaviour
{
    float timeA;
    public int fps;
    public int lastFPS;
    UILabel laFps;

    void Start()
    {
        timeA = Time.timeSinceLevelLoad;
        laFps = GetComponent<UILabel>();
        laFps.text = "FPS : 0";
    }

    /// <summary>
    /// Restarts the window timer without clearing fps, so frames already counted carry into the
    /// next window.
    /// </summary>
    public void InitTime()
    {
        timeA = Time.timeSinceLevelLoad;
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the frame that closes the window. For example, 59 frames counted
            // inside the window shows as 60.
            lastFPS = fps+1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
            laFps.text = string.Format("FPS : {0}", lastFPS);
        }
    }
}

/*
 * Counts down MaxTime seconds once StartTimer is called: Update drains the progress bar from 1 to
 * 0 and lowers the optional label by one each second. StopTimer refills the bar and resets the
 * counters, and Update calls it itself when time runs out.
 */
using UnityEngine;


public class RsUIProgressTimer : MonoBehaviour {
    public float MaxTime; // 초단위 시간.
    public UIProgressBar progressBar;
    public UILabel progressText;

    private bool isStart = false;
    private float time = 0f;
    private float delta = 0f;
    private float rate = 0f;
    private float textTime = 0f;
    private float timerCount = 1;

    public bool StartTimer()
    {
        if(progressText != null)
        {
            // With MaxTime 10 the label starts at 9.
            progressText.text = ((int)MaxTime - 1 ).ToString();
        }

        textTime = Time.time;
        isStart = true;
        timerCount = 1;
        return isStart;
    }

    public bool StopTimer()
    {
        isStart = false;
        progressBar.value = 1f;
        
        time = 0f;
        delta = 0f; 
        rate = 0f; 
        textTime = 0f;
        timerCount = 1;

        return isStart;
    }

    void Update()
    {
        if (isStart != true)
            return;

        // For example, MaxTime 5 gives rate 0.2, so delta reaches 1 after about 5 seconds of frame
        // time.
        rate = 1f / MaxTime;
        time += Time.deltaTime;
        
        if (delta < 1f)
        {
            delta += rate * Time.deltaTime;
            progressBar.value = Mathf.Lerp(1f, 0f, delta);

            // After each full second timerCount rises; with MaxTime 10, the label reads 8 after
            // about one second.
            if (progressText != null && Time.time - textTime > 1)
            {
                textTime = Time.time;
                timerCount++;
                progressText.text = ((int)(MaxTime - timerCount)).ToString();
            }
        }
        else
        {
            StopTimer();
        }
    }
}

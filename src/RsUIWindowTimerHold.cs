/*
 * Shows a window whose slider fills over time. StartTimer opens it and resets progress, OnUpdateUI
 * advances the value each frame, and StopTimer resets the slider and closes the window.
 */
using UnityEngine;
using ZenteDex.Network;

public class RsUIWindowTimerHold : RsUIWindow
{
    public UISlider slider;

    private float value = 0.4f;
    private float coolTime = 1f;
    bool isStart = false;

    public void StartTimer()
    {
        this.ShowWindow();
        value = 0.4f;
        coolTime = 1f;
        isStart = true;
    }

    public void StartTimer(float ShowTime,float coolTime)
    {
        this.ShowWindow();
        value = ShowTime;
        this.coolTime = coolTime;
        isStart = true;
    }

    public void StopTimer()
    {
        // Acts only while running, so a second StopTimer call does not close the window again.
        if (isStart)
        {
            value = 0.4f;
            slider.value = value;
            isStart = false;
            this.CloseWindow();
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
        // Progress starts at value rather than zero: with the defaults of 0.4 and 1 second, the
        // slider jumps to 0.4 and fills over the remaining 0.6 seconds. Updates stop after the
        // first frame that pushes value past coolTime.
        if(isStart && coolTime >= value)
        {
            value += Time.deltaTime;
            float Lvalue= value / coolTime;
            slider.value = Lvalue;
        }
    }
}

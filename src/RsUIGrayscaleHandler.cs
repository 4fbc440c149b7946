/*
 * Turns grayscale on, off or toggled for this GameObject, in either a Self form or an All form.
 * Each public method runs its matching Invoke_ method immediately when WaitSeconds is zero or
 * less. Otherwise it schedules that method through Unity's Invoke after WaitSeconds. The All
 * variants differ from the Self variants only by passing true as the third RsUtil.SetGrayScale
 * argument.
 */
using UnityEngine;

public class RsUIGrayscaleHandler : MonoBehaviour
{
    /// <summary>
    /// A negative value acts like zero and applies the change at once.
    /// </summary>
    public float WaitSeconds = 0.0f;

    public void Self_GrayScale_Toggle()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_Self_GrayScale_Toggle();
        }
        else
        {
            // Invoke finds the method by its string name, so renaming an Invoke_ method stops the
            // delayed path without any compile error.
            Invoke("Invoke_Self_GrayScale_Toggle", WaitSeconds);
        }
    }

    protected void Invoke_Self_GrayScale_Toggle()
    {
        // For a delayed toggle, the current state is read when the call runs, not when it was
        // scheduled. Two toggles within one delay therefore cancel each other.
        RsUtil.SetGrayScale(this.gameObject, !RsUtil.IsGrayScale(this.gameObject));
    }

    public void Self_GrayScale_On()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_Self_GrayScale_On();
        }
        else
        {
            Invoke("Invoke_Self_GrayScale_On", WaitSeconds);
        }
    }

    protected void Invoke_Self_GrayScale_On()
    {
        RsUtil.SetGrayScale(this.gameObject, true);
    }

    public void Self_GrayScale_Off()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_Self_GrayScale_Off();
        }
        else
        {
            Invoke("Invoke_Self_GrayScale_Off", WaitSeconds);
        }
    }

    protected void Invoke_Self_GrayScale_Off()
    {
        RsUtil.SetGrayScale(this.gameObject, false);
    }

    public void All_GrayScale_Toggle()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_All_GrayScale_Toggle();
        }
        else
        {
            Invoke("Invoke_All_GrayScale_Toggle", WaitSeconds);
        }
    }

    protected void Invoke_All_GrayScale_Toggle()
    {
        // The new state is decided from this GameObject's own grayscale flag, even though the All
        // variant passes true as the third argument.
        RsUtil.SetGrayScale(this.gameObject, !RsUtil.IsGrayScale(this.gameObject), true);
    }

    public void All_GrayScale_On()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_All_GrayScale_On();
        }
        else
        {
            Invoke("Invoke_All_GrayScale_On", WaitSeconds);
        }
    }

    protected void Invoke_All_GrayScale_On()
    {
        RsUtil.SetGrayScale(this.gameObject, true, true);
    }

    public void All_GrayScale_Off()
    {
        if (WaitSeconds <= 0.0f)
        {
            Invoke_All_GrayScale_Off();
        }
        else
        {
            Invoke("Invoke_All_GrayScale_Off", WaitSeconds);
        }
    }

    protected void Invoke_All_GrayScale_Off()
    {
        RsUtil.SetGrayScale(this.gameObject, false, true);
    }
}

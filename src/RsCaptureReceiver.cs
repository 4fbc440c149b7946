/*
 * Receives save result callbacks with a string message and forwards each to the matching capture
 * manager handler, discarding the message and skipping the call when no manager instance exists.
 */
using UnityEngine;

public class RsCaptureReceiver : MonoBehaviour
{

    public RsCaptureReceiver()
    {
    }

    public void OnSaveComplete(string msg)
    {
        if (RsCaptureManager.GET != null)
        {
            RsCaptureManager.GET.OnSaveComplete();
        }
    }

    public void OnSaveFail(string msg)
    {
        if (RsCaptureManager.GET != null)
        {
            RsCaptureManager.GET.OnSaveFail();
        }
    }

    public void OnSaveFailPermission(string msg)
    {
        if (RsCaptureManager.GET != null)
        {
            RsCaptureManager.GET.OnSaveFailPermission();
        }
    }
}

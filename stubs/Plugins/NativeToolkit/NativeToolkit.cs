// Stand-in for the Native Toolkit plugin (device camera and photo library). There is no camera or
// photo library here: a request ends at once as cancelled, the way the native side reports it.
using System;
using UnityEngine;

public static class NativeToolkit
{
    public static event Action<Texture2D, string> OnCameraShotComplete;
    public static event Action<Texture2D, string> OnImagePicked;

    public static void TakeCameraShot()
    {
        Action<Texture2D, string> handler = OnCameraShotComplete;
        if (handler != null) handler(null, "Cancelled");
    }

    public static void PickImage()
    {
        Action<Texture2D, string> handler = OnImagePicked;
        if (handler != null) handler(null, "Cancelled");
    }
}

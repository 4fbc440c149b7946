// Stand-in for the Native Toolkit plugin (device camera and photo library). There is no camera: a shot
// ends at once as cancelled, the way the native side reports it. The photo library holds one picture:
// the image file named by the PICK_IMAGE environment variable, else pick.png or pick.jpg in the data
// folder (Application.persistentDataPath); without one, picking ends as cancelled too.
using System;
using System.IO;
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
        string path = Environment.GetEnvironmentVariable("PICK_IMAGE");
        foreach (string name in new[] { "pick.png", "pick.jpg" })
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                path = Path.Combine(Application.persistentDataPath, name);
        }
        if (!File.Exists(path))
        {
            if (handler != null) handler(null, "Cancelled");
            return;
        }
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(File.ReadAllBytes(path));
        if (handler != null) handler(tex, path);
    }
}

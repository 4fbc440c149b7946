/*
 * Keeps a camera disabled and renders it on demand into a temporary screen-sized render texture,
 * copying a chosen rectangle into a new Texture2D. A single instance is exposed through Get.
 */
using UnityEngine;


public class RsUIRenderCamMgr : MonoBehaviour
{
    private static RsUIRenderCamMgr m_instance;
    public static RsUIRenderCamMgr Get { get { return m_instance; } }

    private Camera RenderCam;

    private void Awake()
    {
        m_instance = this;
        RenderCam = GetComponent<Camera>();
        if (RenderCam != null)
        {
            // The camera is disabled so that it draws only when GetRenderTexture calls Render.
            RenderCam.enabled = false;
        }
    }

    public void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// Returns null when no camera was found. ReadPixels reads from RenderTexture.active, so the
    /// temporary texture is made active before reading, and the previous active texture is restored
    /// afterwards.
    /// </summary>
    public Texture2D GetRenderTexture(Rect Source)
    {
        Texture2D ScreenCanture = null;

        if (RenderCam != null)
        {
            var backup_rt = RenderTexture.active;

            var rt = new RenderTexture(Screen.width, Screen.height, 24);
            bool mipMaps = false;
            ScreenCanture = new Texture2D((int)Source.width, (int)Source.height, TextureFormat.ARGB32, mipMaps);
            RenderTexture.active = rt;
            RenderCam.enabled = true;
            RenderCam.targetTexture = rt;
            RenderCam.Render();
            ScreenCanture.ReadPixels(Source, 0, 0);
            ScreenCanture.Apply(mipMaps);

            if (mipMaps)
            {
                Color32[] swapBuffer = null;
                swapBuffer = ScreenCanture.GetPixels32(Mathf.Min(1, ScreenCanture.mipmapCount - 1));
                ScreenCanture.SetPixels32(swapBuffer);
                ScreenCanture.Apply();
            }

            // Detaching and disabling the camera returns it to its idle state, and the temporary
            // texture is destroyed after each capture.
            RenderCam.targetTexture = null;
            RenderCam.enabled = false;
            RenderTexture.active = backup_rt;
            Destroy(rt);
        }
        else
        {

        }

        return ScreenCanture;
    }
}

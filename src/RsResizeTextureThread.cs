/*
 * Resizes a texture by averaging blocks of source pixels on a worker thread, driven from a
 * coroutine. Init copies the source pixels and stores the target size. Running _ResizeTexture then
 * starts UpdateThread, polls m_isDone once per frame, and builds an RGB24 texture from the
 * averaged colors before setting isSuccess. Release clears both color arrays and the texture and
 * resets the flags.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.IO;

public class RsResizeTextureThread
{
    bool m_isSuccess = false;
    bool m_isDone = false;

    Color[] m_aSourceColor;
	Color[] m_aColor;
    Vector2 m_vSourceSize = Vector2.zero;
    float m_xWidth;
    float m_xHeight;    

    Texture2D m_resizedTexture;
    public bool isSuccess { get { return m_isSuccess; } }
    public Texture2D resizedTexture { get { return m_resizedTexture; } }
    public RsResizeTextureThread() { }

    /// <summary>
    /// GetPixels is a Unity call, so this runs on the main thread, while UpdateThread reads only
    /// the copied array. A null source leaves the earlier pixels and size in place.
    /// </summary>
    public void SetSourceTexture(Texture2D source)
    {
        if (null != source)
        {
            m_aSourceColor = source.GetPixels();
            m_vSourceSize = new Vector2(source.width, source.height);
        }
    }

    public void SetSize(Vector2 size)
    {
        m_xWidth = size.x;
        m_xHeight = size.y;
    }

    public void Init(Texture2D source, Vector2 size)
    {
        ReleaseResizedTexture();

        SetSourceTexture(source);
        SetSize(size);        
    }

    /// <summary>
    /// Only drops the reference without destroying the texture, so a caller holding it keeps it
    /// through later Release calls.
    /// </summary>
    public void ClearResizedTexture()
    {
        m_resizedTexture = null;
    }

    /// <summary>
    /// Frees the result of the last resize but keeps the source pixels, so the same source can be
    /// resized again. The asset unload and GC run only when something was freed.
    /// </summary>
    public void ReleaseResizedTexture()
    {
        bool isNeedClearMemory = false;

        if (null != m_resizedTexture)
        {
            RsUtil.DestroyTexture(ref m_resizedTexture, true);
            isNeedClearMemory = true;
        }

        if (null != m_aColor)
        {
            m_aColor = null;
            isNeedClearMemory = true;
        }

        if (isNeedClearMemory)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void Release()
    {
        bool isNeedClearMemory = false;

        if (null != m_resizedTexture)
        {
            RsUtil.DestroyTexture(ref m_resizedTexture, true);
            isNeedClearMemory = true;
        }

        if (null != m_aColor)
        {
            m_aColor = null;
            isNeedClearMemory = true;
        }

        if (null != m_aSourceColor)
        {
            m_aSourceColor = null;
            isNeedClearMemory = true;
        }

        if (isNeedClearMemory)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        m_isSuccess = false;
        m_isDone = false;
    }

    public bool SaveResizedTexture_ToJPG(string path)
    {
        if (null == resizedTexture)
        {
            return false;
        }

        using (FileStream stream = File.Create(path))
        {
            // JPEG quality 80.
            byte[] data = resizedTexture.EncodeToJPG(80);
            stream.Write(data, 0, data.Length);
            stream.Close();            
        }

        return true;
    }

    public IEnumerator _ResizeTexture()
    {
        m_isSuccess = false;
        m_isDone = false;

        Thread thread = new Thread(UpdateThread);
        thread.Start();
        while (!m_isDone)
        {
            yield return null;
        }
        // By this point the worker has already set m_isDone at its last step, so the thread is
        // finishing anyway: wait for its end (.NET has no Thread.Abort).
        thread.Join();

        yield return new WaitForEndOfFrame();

        // The texture is created on the main thread after the worker finishes, since Texture2D
        // calls are not allowed from other threads.
        m_resizedTexture = new Texture2D((int)m_xWidth, (int)m_xHeight, TextureFormat.RGB24, false);
        m_resizedTexture.SetPixels(m_aColor);
        m_resizedTexture.Apply();
        m_isSuccess = true;
        yield return true;
    }

    /// <summary>
    /// Box filter. Target pixel n sits at column n % width and row floor(n / width), maps to source
    /// position (x / width * srcWidth, y / height * srcHeight), and averages the source pixels in a
    /// window one ratio wide around that point, clamped to the source. For example, 400x200 to
    /// 100x50 gives a ratio of (4, 4): target x 10 maps to 40 and covers columns 38 to 41.
    /// </summary>
    void UpdateThread()
    {
        int size = (int)m_xWidth * (int)m_xHeight;
        m_aColor = new Color[size];

        Vector2 ratio = new Vector2(m_vSourceSize.x / m_xWidth, m_vSourceSize.y / m_xHeight);

        Vector2 pos;
        pos = new Vector2();
        for (int n = 0; n < size; n++)
        {
            float tmp = n % m_xWidth;
            float xx = tmp;
            float yy = Mathf.Floor(n / m_xWidth);

            pos.x = xx / m_xWidth * m_vSourceSize.x;
            pos.y = yy / m_xHeight * m_vSourceSize.y;
            int l = (int)Mathf.Max(Mathf.Floor(pos.x - ratio.x * 0.5f), 0);
            int r = (int)Mathf.Min(Mathf.Ceil(pos.x + ratio.x * 0.5f), m_vSourceSize.x);
            int b = (int)Mathf.Max(Mathf.Floor(pos.y - ratio.y * 0.5f), 0);
            int t = (int)Mathf.Min(Mathf.Ceil(pos.y + ratio.y * 0.5f), m_vSourceSize.y);
            Color color;
            color = new Color();
            float c = 0;
            for (int w = b; w < t; w++)
            {
                for (int q = l; q < r; q++)
                {
                    // Source pixels are read row by row, with w as the row and q as the column,
                    // which matches GetPixels order.
                    color += m_aSourceColor[(int)(w * m_vSourceSize.x + q)];
                    c++;
                }
            }
            m_aColor[n] = color / c;
        }
        m_isDone = true;
    }

}

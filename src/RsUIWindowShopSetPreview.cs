/*
 * Shows a shop set's preview image, which the player can pan and zoom. SetPreviewWindow or
 * SetFieldImage loads the image, recenters it and opens the window. Move and scale handlers adjust
 * the image transform within limits, and hiding the window releases the loaded texture.
 */
using ZenteDex.GameContext;
using UnityEngine;

public class RsUIWindowShopSetPreview : RsUIWindow
{
    public RsUIUrlImageLoader   m_UrlLoader = null;
    public UIWidget             Widget = null;

    /// <summary>
    /// Scale bounds applied to both x and y in OnScalePreview.
    /// </summary>
    public int SCALE_MIN_VALUE = 1;
    public int SCALE_MAX_VALUE = 5;
    /// <summary>
    /// Pan limits at scale 1; OnMovePreview multiplies them by the current scale.
    /// </summary>
    public int MOVE_RANGE_X_VALUE = 500;
    public int MOVE_RANGE_Y_VALUE = 500;

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (null != m_UrlLoader)
        {
            m_UrlLoader.ReleaseLoadedTexture();
        }
    }

    public void OnMovePreview(Vector2 delta)
    {
        if(m_UrlLoader != null)
        {
            Vector3 refVector = m_UrlLoader.transform.localPosition;

            float posX = refVector.x + delta.x;
            float posY = refVector.y + delta.y;

            // Scale is truncated to an integer, so at 2.7 with range 500, x is clamped to plus or
            // minus 1000.
            int scale = (int)m_UrlLoader.transform.localScale.x;

            if (Mathf.Abs(posX) > MOVE_RANGE_X_VALUE * scale)
                posX = (posX > 0) ? MOVE_RANGE_X_VALUE * scale : -MOVE_RANGE_X_VALUE * scale;

            if (Mathf.Abs(posY) > MOVE_RANGE_Y_VALUE * scale)
                posY = (posY > 0) ? MOVE_RANGE_Y_VALUE * scale : -MOVE_RANGE_Y_VALUE * scale;
                
            m_UrlLoader.transform.localPosition = new Vector3(posX, posY, 1f);
        }
    }
    
    public void OnScalePreview(float delta)
    {
        if (m_UrlLoader != null)
        {
            Vector3 scale = m_UrlLoader.transform.localScale;

            // Each axis is clamped on its own: from 4.5 with delta 1, x becomes min(5, 5.5) = 5.
            scale.x = Mathf.Max(SCALE_MIN_VALUE, scale.x + delta);
            scale.x = Mathf.Min(SCALE_MAX_VALUE, scale.x);
            scale.y = Mathf.Max(SCALE_MIN_VALUE, scale.y + delta);
            scale.y = Mathf.Min(SCALE_MAX_VALUE, scale.y);
            m_UrlLoader.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
    }

    public void SetPreviewWindow(string PreviewResUrlName)
    {
        string PreviewUrlName = PreviewResUrlName;

        if (m_UrlLoader != null)
        {
            // Position is reset before loading, but scale carries over from the previous preview.
            m_UrlLoader.transform.localPosition = Vector3.zero;
            RsUtil.SetProfileImage(PreviewUrlName, m_UrlLoader, null, false);
        }

        ShowWindow();
    }

    public void SetFieldImage(Texture2D texture)
    {
        // Width stays fixed and height follows the texture's aspect ratio: a 1024x512 texture in a
        // 600-wide widget gives a height of 300.
        float widgetHeight = (Widget.width / (float)texture.width) * texture.height;
        Widget.height = (int)widgetHeight;

        m_UrlLoader.SetProfileTexture(texture);
        m_UrlLoader.transform.localPosition = Vector3.zero;
        ShowWindow();
    }

    public void CloseShopSetPreviewWindow()
    {
        if (IsShowWindow)
            CloseWindow();
    }

}

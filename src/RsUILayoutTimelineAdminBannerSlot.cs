/*
 * Shows an admin banner article in a layout slot by loading the article's image URL into
 * AdminBannerImage. When the slot is tapped, a link starting with "http" opens externally and any
 * other non-empty link goes to the deep link handler. With an empty link, the post window opens
 * only when the slot belongs to the main timeline window.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
public class RsUILayoutTimelineAdminBannerSlot : RsUILayoutDrawItem {
    public RsUIUrlImageLoader AdminBannerImage = null;
    /// <summary>
    /// Draw data that pairs the article with the window type its list belongs to, which picks the
    /// click fallback.
    /// </summary>
    public class AdminBannerSlot : RsUILayoutItem.DrawData
    {
        public Article mArticle = null;
        public eRsWindowType mWindowType = eRsWindowType.None;
        public AdminBannerSlot(Article atc, eRsWindowType WindowType)
        {
            mArticle = atc;
            mWindowType = WindowType;
        }
    }

 

    public void UpdateSlotInfo(Article article)
    {
        RsUtil.SetProfileImage(article.imageUrl, AdminBannerImage, null, false, true, null, true);        
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if(owner.mDrawData != null)
        {
            AdminBannerSlot Data = owner.mDrawData as AdminBannerSlot;

            if(Data != null)
            {
                UpdateSlotInfo(Data.mArticle);
            }
        }

        // Reports UpdateRect on every path, including when no AdminBannerSlot data was applied.
        return eRsLayoutSpawnResult.UpdateRect;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick()
    {
        if(OwnerDrawData != null)
        {
            AdminBannerSlot Data = OwnerDrawData as AdminBannerSlot;

            if(Data != null)
            {
                if(!string.IsNullOrEmpty(Data.mArticle.linkUrl))
                {
                    // The prefix test covers both http and https links. Paths without a scheme go
                    // to the deep link handler instead.
                    if(Data.mArticle.linkUrl.StartsWith("http"))
                        Application.OpenURL(Data.mArticle.linkUrl);
                    else
                        RsDeepLinkUrl.MyHomeDeppLinkUrl(Data.mArticle.linkUrl);
                }
                else if(Data.mWindowType == eRsWindowType.TimeLine_main)
                {
                    // An empty link in any other window type does nothing.
                    RsUIMode.WindowTimelinePost.Open(Data.mArticle);
                }
            }
        }
    }
}

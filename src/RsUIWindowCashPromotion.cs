/*
 * A coroutine-driven promotion popup. ShowCashPromotion releases any earlier image and rejects
 * data it does not handle. It then sets up the buy, confirm and count widgets by purchase type and
 * holds a wait lock while the image URL loads. The window is shown only if a texture arrives,
 * after the expiry and price details are filled in. OnLoadFinish ends the wait loop by clearing
 * m_bLoading. Update keeps the remaining-time label current, OnClick_Buy acts according to the
 * purchase type, and hiding hands the image back to the URL loader.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;

public class RsUIWindowCashPromotion : RsUIWindow
{
    public GameObject m_ExpireDateRoot;
    public GameObject m_BtnBuy;
    public GameObject m_BtnConfirm;
    public GameObject m_BuyCount;


    public UITexture m_Texture;
    public bool m_TextureMakePixelPerfect;

    public UILabel m_LabelPrice;
    public UISprite m_SpritePrice;
    public UILabel m_ExpireDateLabel;
    public UILabel m_BuyCountLabel;

    private RsCashPromotionData m_data;

    private Texture2D m_LoadedTexture;
    /// <summary>
    /// Set just before LoadImage and cleared by OnLoadFinish; the coroutine checks it once per
    /// frame.
    /// </summary>
    private bool m_bLoading;
    string m_ImageUrl = string.Empty;


   void OnLoadFinish(RsImageUrlLoadInfo info)
    {
        // Cleared first so the waiting coroutine resumes even when info or its texture is null; in
        // that case m_LoadedTexture stays null and the window is not shown.
        m_bLoading = false;
        if (null == info)
            return;

        if (null != info.ImageTex)
            m_LoadedTexture = info.ImageTex;
    }
    


    public IEnumerator ShowCashPromotion(RsCashPromotionData data)
    {
        bool bBuy = true;
        RemoveLoadedTexture();
        m_data = data;
        if(m_data == null)
            yield break;

        // LinkUrl promotions are shown only when their show type is LvUp.
        if (data.m_PurchaseType == eCashPromotionPurchaseType.LinkUrl)
        {
            if (data.m_type != eCashPromotionShowType.LvUp)
                yield break;
        }

        // Sale, FirstBuy and Period count as goods purchases; any other type, such as LinkUrl or
        // DisplayBanner, gets the confirm button instead.
        var isGoodsBuyType = false;
        isGoodsBuyType |= ( eCashPromotionPurchaseType.Sale == m_data.m_PurchaseType) ;
        isGoodsBuyType |= (eCashPromotionPurchaseType.FirstBuy == m_data.m_PurchaseType);
        isGoodsBuyType |= (eCashPromotionPurchaseType.Period == m_data.m_PurchaseType);

        
        // bBuy is always true here, so Buy shows for goods types, Confirm shows for the rest, and
        // the count widget shows only for goods types that use a buy count.
        RsUtil.SetActive(m_BtnBuy, bBuy == isGoodsBuyType);
        RsUtil.SetActive(m_BtnConfirm, !isGoodsBuyType);
        RsUtil.SetActive(m_BuyCount, isGoodsBuyType && bBuy == m_data.m_UseBuyCount);




        // The lock is released after the load loop whether or not a texture arrived.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotionTextureDownload, true);

        m_ImageUrl = RsUtil.GetProfileImageUrl(data.m_ImageUrl, true);
        m_bLoading = true;
        RsUrlImageLoadManager.Get.LoadImage(m_ImageUrl, OnLoadFinish);

        while(m_bLoading)
            yield return true;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotionTextureDownload, false);
        if (null != m_LoadedTexture)
        {
            m_Texture.mainTexture = m_LoadedTexture;

            if(m_TextureMakePixelPerfect)
                m_Texture.MakePixelPerfect();

            RefreshBuyCount();
            if(m_data.m_UseExpireDate)
            {
                RsUtil.SetActive(m_ExpireDateRoot, true);
                // A promotion counts as expired when its expiry is at or before the server UTC
                // time; otherwise the remaining time is shown.
                if(m_data.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
                {
                    RsUtil.SetLabelText(m_ExpireDateLabel, RsString.Get(Ref_GameString.Time_Expired));
                }
                else
                {
                    RsUtil.SetLabelText(m_ExpireDateLabel, RsUtil.GetRemainTime(m_data.m_ExpireDate));
                }
            }
            else
            {
                RsUtil.SetActive(m_ExpireDateRoot, false);
            }

            if (isGoodsBuyType)
            {
                // If the item data is missing, the texture is released and the window is never
                // shown.
                DBC_ItemData iteamData = DBC_ItemData.GetData(m_data.m_Itemid, true);
                if(null == iteamData)
                {
                    RemoveLoadedTexture();
                    yield break;
                }

                // Real-cash items take their price from billing data and queue a billing-init
                // retry task; other items show the price type and value from the item table.
                if (iteamData.BuyPriceType == Ref_PriceType.REALCASH)
                {
                    var pricedata = RsBillingMgr.Get.GetBillingPriceData(m_data.m_Itemid);
                    RsUtil.SetBillingPriceInfo(m_SpritePrice, m_LabelPrice, pricedata);
                    RsTask.Get.AddTaskAtNext(new RsTask_BillingInitRetry(eBillingPurhcaseType.CashPromotion));
                }
                else
                {
                    RsUtil.SetShopPriceInfo(Ref_IconTagType.NONE, iteamData.BuyPriceType, iteamData.BuyPriceValue,
                        0, m_LabelPrice, m_SpritePrice);
                }
            }

            RsUIWindow.ShowWindow(this);
        }
        yield return new WaitForEndOfFrame();
    }

    public void RefreshCashData()
    {
        // m_data must already be set by ShowCashPromotion, because it is read without a null
        // check.
        var pricedata = RsBillingMgr.Get.GetBillingPriceData(m_data.m_Itemid);
        RsUtil.SetBillingPriceInfo(m_SpritePrice, m_LabelPrice, pricedata);
    }

    public void RefreshBuyCount()
    {
        if (null == m_data)
            return;
        RsUtil.SetLabelText(m_BuyCountLabel, string.Format("{0}/{1}", m_data.m_BuyCount, m_data.m_BuyMaxCount));
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        RemoveLoadedTexture();
    }

    /// <summary>
    /// Runs at the start of each ShowCashPromotion, so the earlier image is released using its URL
    /// before m_ImageUrl is replaced.
    /// </summary>
    void RemoveLoadedTexture()
    {
        if (null != m_Texture)
            m_Texture.mainTexture = null;

        RsUrlImageLoadManager.Get.ReleaseImage(m_ImageUrl);
        m_ImageUrl = string.Empty;
        m_LoadedTexture = null;
    }


    public void OnClick_Buy()
    {
        if(null == m_data)
        {
            CloseWindow(this);
            return;
        }

        if (m_data.m_PurchaseType == eCashPromotionPurchaseType.LinkUrl)
        {
            CloseWindow(this);
            // Links starting with "http", which includes https, open a web page; anything else is
            // treated as a deep link.
            if ("http" == m_data.m_LinkUrl.Substring(0, 4))
            {
                RsPlatformMgr.Get.ShowWebPage(m_data.m_LinkUrl);
            }
            else
            {
                RsDeepLinkUrl.MyHomeDeppLinkUrl(m_data.m_LinkUrl);
            }
        }
        else if (m_data.m_PurchaseType == eCashPromotionPurchaseType.DisplayBanner)
        {
            CloseWindow(this);
        }
        else
        {
            // Goods purchase types go to the promotion manager, and the window stays open here.
            RsCashPromotionMgr.Get.PurchasePromotion(m_data);
        }
    }

    public void OnClick_Close()
    {
        CloseWindow(this);
    }

    void Update()
    {
        if(null != m_data && m_data.m_UseExpireDate)
        {
            if(m_data.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
            {
                RsUtil.SetLabelText(m_ExpireDateLabel, RsString.Get(Ref_GameString.Time_Expired));
            }
            else
            {
                RsUtil.SetLabelText(m_ExpireDateLabel, RsUtil.GetRemainTime(m_data.m_ExpireDate));
            }
        }
    }
}

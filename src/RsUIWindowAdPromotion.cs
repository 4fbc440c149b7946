using System;
using System.Collections;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;

//광고용
//기존 CashPromotion UI 이지만 이번 광고용은 Indicator가 없으며 홍보용 이미지를 종류 별로 받게 됨
public class RsUIWindowAdPromotion : RsUIWindow
{
	public UITexture m_Texture;
	public bool m_TextureMakePixelPerfect;

	private RsCashPromotionData m_data;
	private Texture2D m_LoadedTexture;
	private bool m_bLoading;

    private InducingImage[] m_Images = null;
    private int m_ImageIndex = 0;

	private string m_ImageUrl = string.Empty;
	private int m_ImageId = -1;


	private void OnLoadFinish(RsImageUrlLoadInfo info)
	{
		// The flag is cleared even on a null result so the wait loop in ShowNextImage ends.
		m_bLoading = false;
		if (info == null)
		{
			return;
		}
		
		if (null != info.ImageTex)
		{
			m_LoadedTexture = info.ImageTex;
		}
	}

    public void ShowAdPromotionWindow(InducingImage[] images)
    {
        m_Images = images;
        m_ImageIndex = 0;

        ShowWindow();
    }

    //이미지 목록에 다음 이미지를 화면에 갱신하는 것 처음 UI가 등장할 때 호출 됨
    public IEnumerator ShowNextImage()
	{
        RemoveLoadedTexture();

        // The index wraps by modulo, so it always stays within the array length. An empty array
        // would throw a divide-by-zero error here.
        m_ImageIndex %= m_Images.Length;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotionTextureDownload, true);

		m_ImageUrl = RsUtil.GetProfileImageUrl(m_Images[m_ImageIndex].imageUrl);
		m_ImageId = m_Images[m_ImageIndex].id;
		m_bLoading = true;
		RsUrlImageLoadManager.Get.LoadImage(m_ImageUrl, OnLoadFinish);

		// Waits one frame at a time until OnLoadFinish clears the flag.
		while (m_bLoading)
		{
			yield return true;
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotionTextureDownload, false);
		// When no texture arrived, the UITexture stays empty because RemoveLoadedTexture already
		// cleared it.
		if (null != m_LoadedTexture)
		{
			m_Texture.mainTexture = m_LoadedTexture;
			if (m_TextureMakePixelPerfect)
			{
				m_Texture.MakePixelPerfect();
			}
		}
	}


	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

        StartCoroutine(ShowNextImage());
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		RemoveLoadedTexture();

        // Saves the per-day display state after the popup closes.
        RsGlobalLocalDBMgr.Get.SaveAdPromotionInfo();
        m_Images = null;
    }

	private void RemoveLoadedTexture()
	{
		if (null != m_Texture)
		{
			m_Texture.mainTexture = null;
		}
		RsUrlImageLoadManager.Get.ReleaseImage(m_ImageUrl);

		m_ImageUrl = string.Empty;
		m_LoadedTexture = null;
		// After removal the id is 0 rather than -1.
		m_ImageId = 0;
	}

	public void OnClick_Close()
	{
        NextImage(false);
	}

	public void OnClick_ShowOnce()
	{
        NextImage(true);
	}
    //다음 이미지를 표시하기전 로딩중인지 체크하면서 로딩 중이라면 실행하지 않음
    public void NextImage(bool bSaveTime)
    {
        // Clicks are ignored while an image is loading, so the index cannot advance twice.
        if (m_bLoading)
        {
            return;
        }

        DateTime today = DateTime.Today;
        int nToday = today.Month * 100 + today.Day;
        if (bSaveTime)
        {
            // Marks only the current image as displayed for today.
            CDInducingImage.Get.SetDisplayedToday(m_ImageId);
        }
        m_ImageIndex++;
        //만약 Image 배열에서 다음 화면을 처리 할 수 없다면 (원래 이미지조건에 맞춰진 이미지 몇개를 전부 회전 시켰다고 보면됨)
        if (m_ImageIndex >= m_Images.Length)
        {
            CloseWindow(this);
        }
        else
        {
            StartCoroutine(ShowNextImage());
        }
    }

}

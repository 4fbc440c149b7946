/*
 * Shows one text value in a layout slot through two labels that always carry the same text. The
 * label shown depends on the profile's ShowBirthday flag: m_TextLabel is shown when it is set, and
 * m_TextLabel_Disable when it is not. OnSpawnedDrawItem fills both labels and picks the visible
 * one. Update checks the flag every frame and switches the labels when it changes.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// 텍스트 슬롯 레이아웃 아이템 컨트롤 하기 위한 클래스
/// </summary>
public class RsUILayoutTextSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// 텍스트 라벨
    /// </summary>
    public UILabel m_TextLabel = null;

    /// <summary>
    /// 텍스트 라벨 (공개 안함 일시)
    /// </summary>
    public UILabel m_TextLabel_Disable = null;

    /// <summary>
    /// Last ShowBirthday value that Update applied. It starts false, so if the flag is true the
    /// first Update reapplies visibility once and records it.
    /// </summary>
    public bool CurrentState = false;

    public class TextData : RsUILayoutItem.DrawData
    {
        public string Text = null;
        public TextData(string Text = "")
        {
            this.Text = Text;
        }
    }

    /// <summary>
    /// 텍스트 표시
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if(owner.mDrawData != null)
        {
            // The as-cast yields null for other draw data types, which leaves both labels
            // untouched.
            TextData Data = owner.mDrawData as TextData;

            if(Data != null)
            {
                RsUtil.SetActive(m_TextLabel, RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
                RsUtil.SetActive(m_TextLabel_Disable, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);

                RsUtil.SetLabelText(m_TextLabel, Data.Text);
                // Both labels get the text so a later visibility switch in Update needs no refill.
                RsUtil.SetLabelText(m_TextLabel_Disable, Data.Text);
            }
        }

        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    private void Update()
    { 
        if(CurrentState != RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday)
        {
            RsUtil.SetActive(m_TextLabel, RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
            RsUtil.SetActive(m_TextLabel_Disable, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
            
            CurrentState = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
        }
    }
    
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// 텍스트 클릭시 처리
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            TextData Data = OwnerDrawData as TextData;

            if (Data != null)
            {
            }
        }
    }
}

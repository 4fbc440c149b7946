/*
 * Shows a notice for one item. ShowUI marks the tail for the slot, loads the item into the shared
 * CDPerfumeNoticeData context set in Awake, raises a message box with the item name, and plays the
 * enable tween; CloseUI plays the disable tween.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDPerfumeNoticeData))]
public class RsUIPerfumeNotice : NguiDataContext
{
    public GameObject[] m_Tails;

    private RsUITweenAnimPlayer m_AnimPlyer;

    /// <summary>
    /// Looked up on first use and cached; the duration properties return 0 when the component is
    /// absent.
    /// </summary>
    private RsUITweenAnimPlayer myAminPlyer { 
        get
        {
            if(m_AnimPlyer == null)
                m_AnimPlyer = GetComponent<RsUITweenAnimPlayer>();
            return m_AnimPlyer;
        }
    }
    public float ShowDuration
    {
        get
        {
            return myAminPlyer == null ? 0: myAminPlyer.GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState.Enable);
        }
    }

    public float CloseDuration
    {
        get
        {
            return myAminPlyer == null ? 0: myAminPlyer.GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState.Disable);
        }
    }

    private void Awake()
    {
        SetContext(CDPerfumeNoticeData.Get);
    }

    private void HideTails()
    {
        for (int i = 0; i < m_Tails.Length; ++i)
        {
            ShowTail(i, false);
        }
    }

    /// <summary>
    /// Ignores indices outside the array and empty entries.
    /// </summary>
    private void ShowTail(int index, bool show)
    {
        if(index < 0 || index >= m_Tails.Length || m_Tails[index] == null)
            return;
        m_Tails[index].SetActive(show);
    }

    /// <summary>
    /// The tails change first, so before the asset bundle stage only the tails update and no data
    /// is loaded or message box raised. A slot outside the range leaves every tail hidden.
    /// </summary>
    private void SetInfo(int slotIndex, int itemId)
    {
        HideTails();
        ShowTail(slotIndex, true);
        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == false)
            return;
        DBC_ItemData data = DBC_ItemData.GetData(itemId, true);
        if (data == null)
            return;
        CDPerfumeNoticeData.Get.InitData(data);

        RsString.MsgBox(Ref_MessageBox.UseItemTimeOut_Noti, null, data.Name);
    }

    public void ShowUI(int itemId, int slotIndex)
    {
        SetInfo(slotIndex, itemId);
        myAminPlyer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable, false, false);
    }

    public void CloseUI()
    {
        myAminPlyer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable, false, false);
    }
}

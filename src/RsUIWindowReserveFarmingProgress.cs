/*
 * Shows a small popup over a farm that is producing and lets the player finish production at once
 * for a price. ShoWFarmingInfo binds the popup to a farm only in a producing state, places it at
 * the given position and shows it. OnUpdateUI refreshes the pass cost on each UI update and closes
 * the popup once the farm completes. Clicks on any other window, and field presses or drags, close
 * it too, except while the tutorial runs.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;


[ContextLink(typeof(CDFarm))]
public class RsUIWindowReserveFarmingProgress : RsUIWindow
{
    public UIWidget 		m_ampouleEffect;
	
	private CDFarm	    	m_currFarm;
	private RsPlacementObject	m_ownerObject;
    /// <summary>
    /// Confirmation box opened by OnButton_Immediate while it is still up; null otherwise.
    /// </summary>
    private RsUIMessageBox m_msgBox_CasyPayAsk;

    private RsUIPanelMineSlot m_mineSlot;

	public CDFarm currFarm { get { return m_currFarm; } }


	public void ShoWFarmingInfo(RsPlacementObject placementObj, RsUIPanelMineSlot mineSlot, Vector3 position)
	{
		if (mineSlot == null || placementObj == null || placementObj.contextData == null)
			return;

        // Only the two producing states can be sped up; any other state leaves the popup hidden.
        if (mineSlot.farm.CurrentStatus != CDFarm.eStatus.Produce1 && mineSlot.farm.CurrentStatus != CDFarm.eStatus.Produce2)
			return;

		m_ownerObject	= placementObj;
		m_currFarm		= mineSlot.farm;

        mineSlot        = m_mineSlot;

        SetContext(m_currFarm);

        // The effect widget is visible only for farms flagged IsAmpouleItem.
        RsUtil.SetActive(m_ampouleEffect.gameObject, m_currFarm.IsAmpouleItem);

		this.transform.position = position;
		this.ShowWindow();
	}

	protected override void OnHideBefore ()
	{
		base.OnHideBefore ();

		m_ownerObject = null;

        // An open confirmation is closed with the popup so its OK cannot act on a farm no longer
        // shown.
        if (m_msgBox_CasyPayAsk != null &&
            RsUIGlobalCommon.Get.IsHaveMsgBox(m_msgBox_CasyPayAsk) == true)
        {
            m_msgBox_CasyPayAsk.CloseMsgBox();
            m_msgBox_CasyPayAsk = null;
        }

	}

	// 바로 재배 완료
	public void OnButton_Immediate()
	{
        // A positive pass cost asks first, showing the amount and currency name; a cost of 0 goes
        // straight through.
        if (m_currFarm != null &&
            m_currFarm.CurrentPassValue > 0)
        {
            DBC_PriceType PriceData = DBC_PriceType.GetData((int)m_currFarm.FarmData.PassPriceType);

            m_msgBox_CasyPayAsk = RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask,
                                                    (msgBox, result) =>
                                                    {
                                                        // Cleared first so OnHideBefore does not try to
                                                        // close a box that has already closed.
                                                        m_msgBox_CasyPayAsk = null;
                                                        if (result == Type_MessageBoxResult.OK)
                                                            OnImmediate();
                                                    }, m_currFarm.CurrentPassValue, PriceData.Name);

            return;
        }

        OnImmediate();
    }

    private void OnImmediate()
    {
        if (Constants.IsStartTutorial)
        {
            this.CloseWindow();
            return;
        }

        {
            // The price is deducted locally before the request; if PaymentPrice fails the shortage
            // message is shown, and a completed farm sends nothing.
            if (m_currFarm.CurrentStatus != CDFarm.eStatus.Complete)
            {
                if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(m_currFarm.FarmData.PassPriceType, m_currFarm.CurrentPassValue) == false)
                {
                    RsUtil.ShowNotEnoughValueMsgBox(m_currFarm.FarmData.PassPriceType);
                    return;
                }
            }
            else
            {
                return;
            }

        }

        // 이미 자원이 다 성숙하였는데 성숙처리를 다시하면 사용한 돈을 다시 돌려주면 안된다.
        RsTask.Get.Request(RsRequest._ImmediateReserveFarming(m_ownerObject.FieldObject_UniqueKey, m_currFarm.userFarmData.regTime));
    }

	protected override void OnUpdateUI ()
	{
		base.OnUpdateUI ();

		if (m_ownerObject != null && m_currFarm != null)
		{
            m_currFarm.UpdatePassValue();
            // Closing on completion also covers completion that happens while the popup is open.
            if (m_currFarm.CurrentStatus == CDFarm.eStatus.Complete)
            {
                this.CloseWindow();
            }
		}
	}
    #region Event
    protected void OnEnable()
    {
        // Subscriptions follow enable and disable, so a disabled popup gets no events; removing
        // with a new delegate works because delegates compare equal by target and method.
        UICamera.onClickEvent += new UICamera.VoidDelegate(OnClickEvent);
        RsInputManager.OnInputEvent += OnInputEvent;
    }

    protected void OnDisable()
    {
        UICamera.onClickEvent -= new UICamera.VoidDelegate(OnClickEvent);
        RsInputManager.OnInputEvent -= OnInputEvent;
    }

    protected void OnClickEvent(GameObject go)
    {
        if (Constants.IsStartTutorial)
            return;

        // A click outside any RsUIWindow also fails the match and closes the popup.
        RsUIWindow win = go.GetComponentInParent<RsUIWindow>();
        if (win != this)
        {
            this.CloseWindow();
        }
    }

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        if (Constants.IsStartTutorial)
            return;

        if (inputEvent == eRsInputEvent.OnDown
            || inputEvent == eRsInputEvent.OnDragMove
            || inputEvent == eRsInputEvent.OnDown_FieldDepthChecker
            )
        {
            this.CloseWindow();
        }  
    }
    #endregion
}

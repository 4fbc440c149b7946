/*
 * Abstract base for request slots in a scrolling layout, each bound to a RequestSlotData wrapping
 * a CDRequestItem. On spawn, SetRequestSlot fills the count, done mark and reward. The slot then
 * despawns the item model if there is no request or the request is still waiting; otherwise it
 * draws the item icon, clipped to the layout's parent rect, and its skin frame. While a request
 * waits, Update refreshes the wait bar and text each frame. The end-of-wait callback either
 * reloads the list from the server or marks the request Normal locally. Subclasses decide what a
 * click does, and the base offers a cash payment to skip the wait and an indicator anchored to the
 * item background.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public abstract class RsUILayoutRequestBaseSlot : RsUILayoutDrawItem
{
	public class RequestSlotData : RsUILayoutItem.DrawData
	{
		public CDRequestItem cdRequestItem;
		DBC_ItemData m_ItemData = null;
		eRsIndicatorOption m_IndicatorOption;

		/// <summary>
		/// Resolves the item id once and caches the row: a user request's itemId wins, then the NPC
		/// request's RequestItemId, then the item's own ItemId. Later changes to cdRequestItem do
		/// not refresh the cache, and cdRequestItem must be set before first access.
		/// </summary>
		public DBC_ItemData ItemData
		{
			get
            {
                if (m_ItemData == null)
                {
                    int itemId = 0;
                    if (cdRequestItem.UserRequest != null)
                    {
                        itemId = cdRequestItem.UserRequest.itemId;
                    }
                    else if (cdRequestItem.NpcRequestData != null)
                    {
                        itemId = cdRequestItem.NpcRequestData.RequestItemId;
                    }
                    else
                    {
                        itemId = cdRequestItem.ItemId;
                    }

                    m_ItemData = DBC_ItemData.GetData(itemId);
                }

				return m_ItemData;
			}
		}

		/// <summary>
		/// A flags value; UpdateIndicator reads it and clears it after one spawn when
		/// DespawnByTouch is set.
		/// </summary>
		public eRsIndicatorOption IndicatorOption
		{
			get { return m_IndicatorOption; }
			set { m_IndicatorOption = value; }
		}
	}
	
	public RsObjectHandler m_ObjectHandler;
	public UISprite m_ItemIconSprite;
	public UISprite m_SkinColorBGLayerA;
	public UISprite m_SkinColorBGLayerB;
	public UISprite m_ItemBGSprite;
	public UILabel m_RequestItemCountLabel;
	public UILabel m_Gold_RewardLabel;
	public UISprite m_IsDoneSprite;

	protected UIRect ParentRect;

	public UIProgressBar m_WaitProgressBar;
	public UILabel m_WaitRemainLabel;
	public UILabel m_WaitPassPriceLabel;
	
	public bool isShowIndicator;

	public abstract void OnClickRequestSlot( RequestSlotData Data );

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
		// Taken before any checks, so it is set on every spawn and later used as the icon's first
		// clipping rect.
		ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
        if (owner.mDrawData != null)
        {
            RequestSlotData data = owner.mDrawData as RequestSlotData;

            if (data != null)
            {
				// 일단 아이템 정보 표시
				SetRequestSlot(data);

                // A slot with no request item keeps no model; the model is despawned in case the
                // recycled slot had one.
                if (data.cdRequestItem == null)
                {
					if (m_ObjectHandler != null)
						m_ObjectHandler.DespawnObject();

					return(eRsLayoutSpawnResult.None);
                }

				// 요청패스 대기시간인 경우
				if (data.cdRequestItem.RequestState == eOtherRequestState.Wait)
				{
					if (m_ObjectHandler != null)
						m_ObjectHandler.DespawnObject();

					// During the wait the model is removed, the skip price is shown, and
					// FuncEndWaitTime is registered to run when the wait ends.
					RsUtil.SetLabelText(m_WaitPassPriceLabel, RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE.ToString());

					data.cdRequestItem.SetFuncWaitEndTime(FuncEndWaitTime);
					
					return(eRsLayoutSpawnResult.None);
				}
				// 서버 점검중... SignUp 으로 넘어오며... 엉망이 되버림... SignUp 은 소팅에서 사라지지만... 모두 보여버림...
				else if (data.cdRequestItem.RequestType == eRequestType.Me)
				{
					// A Me request whose data is a user-slot record in SignUp state gets no icon
					// or frame.
					RsUILayoutRequestUserSlot.RequestUserSlotData userData = owner.mDrawData as RsUILayoutRequestUserSlot.RequestUserSlotData;
					if (userData != null && userData.userState == eUserRequestState.SignUp)
					{
						return(eRsLayoutSpawnResult.None);
					}
				}

				if (m_ObjectHandler != null)
                {
                    bool isFireState = false;
					if( m_ItemIconSprite != null )
					{
						// 조각 아이콘 처리:  
						m_ItemIconSprite.UpdateAnchors();
						// The sprite's anchors were updated just before, so the icon is set up
						// against its current layout within ParentRect's clipping.
						m_ObjectHandler.ClippingRectFirst = ParentRect;
						RsUtil.SetTk2dSprite(m_ObjectHandler, data.ItemData, m_ItemIconSprite, out isFireState);
					}
                }

				// 아이콘 스킨 테두리 처리
                if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                {
					// The skin frame needs both layer sprites; with either missing none is drawn.
					RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB);
				}
            }
        }
		

		return(eRsLayoutSpawnResult.None);
    }
    
    /// <summary>
    /// Re-anchors the count label and every widget under it, since new count text can change their
    /// sizes.
    /// </summary>
    public void UpdateCountLabelAnchor()
    {
        if (m_RequestItemCountLabel != null)
        {
            UIWidget[] widgets = m_RequestItemCountLabel.GetComponentsInChildren<UIWidget>();

            foreach (var widget in widgets)
            {
                widget.UpdateAnchors();
            }
        }
    }

	/// <summary>
	/// Each frame while the bound request is waiting, the bar and remaining-time text follow the
	/// request's own progress value and text; other states leave them unchanged.
	/// </summary>
	void Update()
	{
		if( OwnerDrawData != null )
		{
			RequestSlotData data = OwnerDrawData as RequestSlotData;
			
			if( data.cdRequestItem != null && data.cdRequestItem.RequestState == eOtherRequestState.Wait )
			{
				if( m_WaitProgressBar != null )
					m_WaitProgressBar.value = data.cdRequestItem.WaitEndTimeProgressValue;

				RsUtil.SetLabelText(m_WaitRemainLabel, data.cdRequestItem.RemainTimeText );
			}
		}
	}

	/// <summary>
	/// Valrinor asks the server for the request list again; other networks set the request back to
	/// Normal locally and rebuild the request window's list and scroll.
	/// </summary>
	void FuncEndWaitTime()
	{
		if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RsTask.Get.Request(RsRequest._Get_Request_List(false));
		}
		else
		{
			if( OwnerDrawData != null )
			{
				RequestSlotData data = OwnerDrawData as RequestSlotData;

				if( data != null && data.cdRequestItem != null )
				{
					data.cdRequestItem.RequestState = eOtherRequestState.Normal;
				}
				UpdateByEndWaitTime(data.cdRequestItem);
			}
		}
	}

	private void UpdateByEndWaitTime(CDRequestItem cdRequestItem)
	{
		RsUIMode.WindowRequestMain.SetRequestList();
		RsUIMode.WindowRequestMain.UpdateLayoutScroll();
	}

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

		if( m_ObjectHandler != null )
			m_ObjectHandler.DespawnObject();
		
		// Clears the indicator flag and removes any indicator, so it does not stay on the sprite
		// after the slot is reused.
		isShowIndicator = false;
		DespawnIndicator();
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            RequestSlotData data = OwnerDrawData as RequestSlotData;
            if (data != null)
            {
                OnClickRequestSlot(data);
            }
        }
    }
	
	public virtual void SetRequestSlot( RequestSlotData Data )
	{
		SetRequestCountInfo( Data );
		SetRewardValue( Data );
	}

	public virtual void SetRequestCountInfo( RequestSlotData Data )
	{
		if( Data.cdRequestItem != null)
		{
			// The four colour tags are passed straight to GetItemCountTextApplyColor, which picks
			// among them for the count; UpdateCountLabelAnchor then re-anchors the label's
			// children to the new text.
			string countText = RsGlobalUserMgr.Get.MyData.GetItemCountTextApplyColor(Data.cdRequestItem.ItemId, Data.cdRequestItem.ItemCount,
																				"[6c9231FF]", "[e88414FF]", "[d46a64FF]", "[ad8b81FF]",
																				true, true, false);
			RsUtil.SetLabelText( m_RequestItemCountLabel, countText );
			UpdateCountLabelAnchor();
			
			SetIsDoneSprite(Data);
		}
	}

	public virtual void SetIsDoneSprite( RequestSlotData Data )
	{
		if( m_IsDoneSprite != null )
		{
			// The done mark shows when IsEnoughItem reports the player has enough of the requested
			// item.
			bool isEnough = RsGlobalUserMgr.Get.MyData.IsEnoughItem(Data.cdRequestItem.ItemId, Data.cdRequestItem.ItemCount, true);
			RsUtil.SetActive(m_IsDoneSprite, isEnough);
		}
	}

	public virtual void SetRewardValue( RequestSlotData Data )
	{
		if( Data.cdRequestItem != null )
		{
			// Groups thousands: a reward of 12345 shows as 12,345 under a comma-grouping culture,
			// and 0 shows as 0.
			RsUtil.SetLabelText(m_Gold_RewardLabel, string.Format("{0:#,0}", Data.cdRequestItem.RewardValue));
		}		
	}
	
	public void _Pass_WaitTime_Request()
	{
		// Without a CASH price row nothing happens, since its Name is needed for the confirmation
		// text.
		DBC_PriceType table = DBC_PriceType.GetData((int)Ref_PriceType.CASH);
		if (table == null)
			return;
			
		// When PaymentPrice returns true, a confirmation box shows the skip price and currency
		// name and Res_ForceUpdateGoods handles the answer; otherwise the not-enough-cash box is
		// shown.
		if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(Ref_PriceType.CASH, RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE))
		{
			RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ForceUpdateGoods, RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE, table.Name);
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
		}
	}
	
	void Res_ForceUpdateGoods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		// Only Yes acts: it sends a reset of the bound request with the second argument true; any
		// other answer does nothing.
		switch (result)
		{
		   case Type_MessageBoxResult.Yes:
				if( OwnerDrawData != null )
				{
					RequestSlotData data = OwnerDrawData as RequestSlotData;

					if( data != null && data.cdRequestItem != null )
					{
						RsTask.Get.Request(RsRequest._Reset_Request(data.cdRequestItem, true));
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// With an owner item and a non-None option the indicator is spawned. DespawnByTouch makes it
	/// one-shot: an option with that flag spawns once, is cleared to None, and the next call
	/// despawns it. No owner or a None option despawns the indicator and clears isShowIndicator.
	/// </summary>
	public void UpdateIndicator( TIndicatorOption IndiOption = null )
	{
		if (OwnerItem != null)
		{
			RequestSlotData data = OwnerItem.GetDrawData<RequestSlotData>();

			if (data != null && data.IndicatorOption != eRsIndicatorOption.None)
			{
				SpawnIndicator(data.IndicatorOption, IndiOption);
								
				isShowIndicator = true;
								
				if ((data.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
				{
					data.IndicatorOption = eRsIndicatorOption.None;						
				}
			}
			else
			{
				isShowIndicator = false;
				
				DespawnIndicator();
			}
		}
		else
		{
			isShowIndicator = false;
			
			DespawnIndicator();
		}
	}
	
	public void SpawnIndicator( eRsIndicatorOption option, TIndicatorOption IndiOption = null )
	{
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			// A null IndiOption uses the manager's overload without extra settings.
			if (IndiOption == null )
				RsUIPanelIndicatorMgr.Get.SpawnIndicator( m_ItemBGSprite, option);
			else
				RsUIPanelIndicatorMgr.Get.SpawnIndicator( m_ItemBGSprite, option, IndiOption);
		}
	}

	public void DespawnIndicator()
	{
		if (RsUIPanelIndicatorMgr.Get != null)
			RsUIPanelIndicatorMgr.Get.DeSpawnIndicator( m_ItemBGSprite);
	}

}

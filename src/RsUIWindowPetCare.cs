/*
 * Runs the pet care window, which lists pet foods from the inventory and lets the player drag one
 * onto their equipped pet. While a slot is dragged, OnSlotDragging casts from the pointer into the
 * scene. When the cast reaches the player's pet, it records GiveFoodItemId, lowers the shown count
 * and plays the feeding animation. The DraggingEnd layout event then sends the give-food request,
 * and OnUpdateUI cancels a give whose drag is still held after five seconds. A single tap, a touch
 * on anything but the player's pet, or a camera zoom ends Pet_Care mode, and the pet progress
 * window opens and closes with this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDPetCare))]
public class RsUIWindowPetCare : RsUIWindow
{
	public RsUILayoutScrollView			LayoutScroll;

	public RsUISubState m_SubState;

	/// <summary>
	/// Slot data rebuilt by ShowPetCareList, one entry per eligible food with a nonzero inventory
	/// count, in ascending SortIndex order.
	/// </summary>
	private List<RsUILayoutItem.DrawData>	mPetCareSlotDatas			= new List<RsUILayoutItem.DrawData>();

	public UIButton DefaultActButton;

	/// <summary>
	/// Layout items returned by the last UpdateLayoutScrollView; SetLayoutItemCount iterates it
	/// directly, so a layout must have been built before a drag can reach the pet.
	/// </summary>
	private List<RsUILayoutItem>		LayoutItemList;

	/// <summary>
	/// Seconds since food was handed to the pet in the current drag; OnUpdateUI advances it only
	/// while GiveFoodItemId is nonzero.
	/// </summary>
	protected float SelectElapsedSeconds;

	/// <summary>
	/// Drag component of the slot being dragged, set on DraggingStart and cleared on DraggingEnd or
	/// by the five-second timeout.
	/// </summary>
	RsUIDragDropItem CurrentDragDropItem = null;

	/// <summary>
	/// One-shot item id to highlight; SettingIndicator consumes it and resets it to 0.
	/// </summary>
	int mFocusItemId	= 0;
	public int FocusItemId
	{
		get { return this.mFocusItemId; }
		set { this.mFocusItemId = value; }
	}

	/// <summary>
	/// Item id of the food already handed to the pet in the current drag, 0 meaning none; while
	/// nonzero, OnSlotDragging ignores further hits and DraggingEnd turns it into a request.
	/// </summary>
	int mGiveFoodItemId = 0;
	public int GiveFoodItemId
	{
		get{ return mGiveFoodItemId;}
		set{ mGiveFoodItemId = value;}
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if(LayoutScroll != null)
			LayoutScroll.onLayoutEvent	= OnLayoutEvent;
	}

	protected void OnEnable()
	{
		// Paired with the removals in OnDisable so a disabled window stops reacting to taps and
		// zooms.
		RsInputManager.OnInputEvent += OnInputEvent;
		CameraCtrl.OnZoomEvent += OnZoomEvent;
	}

	protected void OnDisable()
	{
		RsInputManager.OnInputEvent -= OnInputEvent;
		CameraCtrl.OnZoomEvent -= OnZoomEvent;
	}

//	========================================================================================================
	public void OnLayoutEvent( eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem )
	{
		switch (layoutEvent) 
		{
		case eRsLayoutEvent.ClickDrawItem:
			{
				// A click only shows a guide from the slot to the pet's on-screen position;
				// feeding itself happens by dragging.
				RsUILayoutPetFoodListSlot.ItemSlotData itemslotdata = drawItem.GetDrawData<RsUILayoutPetFoodListSlot.ItemSlotData>();
				if(itemslotdata != null && itemslotdata.itemData != null)
				{
					if(RsPetManager.MyPetAICtrl != null)
					{
						Vector3 posUI = RsCamera.FieldPos_To_UIPos(RsPetManager.MyPetAICtrl.transform.position);
						RsUIMode.WindowFarmingDragGuide.ShowItemDragGuide(itemslotdata.itemData, drawItem.transform.position, posUI);
					}
				}
			}
			break;
		
		case eRsLayoutEvent.DraggingStart:
			{
				CurrentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();
			}
			break;
		
		case eRsLayoutEvent.DraggingEnd:
			{
				if(CurrentDragDropItem   != null)
				{
					CurrentDragDropItem = null;
					if(GiveFoodItemId > 0) // has giving food for pet effect
					{

						RsUILayoutPetFoodListSlot.ItemSlotData itemslotdata = drawItem.GetDrawData<RsUILayoutPetFoodListSlot.ItemSlotData>();
						if(itemslotdata != null)
						{
							DBC_ItemData stackItemData = itemslotdata.itemData;
							if(stackItemData != null)                                  									// 주는 아이템 정보
							{
								// If the dragged slot's item differs from the recorded id, the
								// slot's item is used and the mismatch is logged.
								int useItemId = GiveFoodItemId;
								if(stackItemData.ItemId != GiveFoodItemId)												// 줘야 할 음식이 UI에 표시하고 있는 음식정보와 다른경우
								{
									useItemId = stackItemData.ItemId;
									RsUtil.Fabric_Log(string.Format("[RsUIWindowPetCare.GiveFoodItemId item is difference] GiveFoodItemId : {0}, stackitem : {1}", GiveFoodItemId, stackItemData.ItemId));
								}
								CDPet cdPet	= RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
								if(cdPet != null)
								{
									// Sends the current inventory count; OnSlotDragging lowered
									// only the displayed count, not the inventory.
									int itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(useItemId);
									RsTask.Get.Request(RsRequest._GiveFood(cdPet.PetUid, useItemId, itemCount), false, null);
								}
							}
						}
						// Cleared whether or not a request was sent, so the next drag can feed
						// again.
						GiveFoodItemId = 0;
					}
				}
			}
			break;
		}
		return;
	}
//	========================================================================================================
	public void OnInputEvent(eRsInputEvent inputEvent, object obj)
	{
		switch (inputEvent) 
		{
		case eRsInputEvent.RsInput_SingleTap:
			{
				if( 	RsUIMode.Current == eRsUIMode.Pet_Care)
				{
					RsUIMode.End( eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask );
				}
			}
			break;
		
		// Touching the player's own pet keeps the mode open; any other object, or none, ends it.
		case eRsInputEvent.OnDown_FieldDepthChecker:
			{
				RsObjectChar touchedChar = obj as RsObjectChar;
				bool isEndPetCare = true;

				if( RsPetManager.MyPetAICtrl != null &&
					RsPetManager.MyPetAICtrl.PetHandler != null &&
					RsPetManager.MyPetAICtrl.PetHandler.CharObj != null &&
					RsPetManager.MyPetAICtrl.PetHandler.CharObj == touchedChar)
				{
					isEndPetCare = false;
				}
				
				if(isEndPetCare == true)
				{
					if( RsUIMode.Current == eRsUIMode.Pet_Care)
					{
						RsUIMode.End( eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask );
					}
				}
			}
			break;
		}
	}
	public void OnZoomEvent()
	{
		if( RsUIMode.Current == eRsUIMode.Pet_Care)
		{
			RsUIMode.End( eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask );
		}
	}
	//	========================================================================================================

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Drops any give left over from an earlier showing before the list is built.
		GiveFoodItemId = 0;

		CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
		if(equipPet != null)
		{
			ShowPetCareList(equipPet);
			RsUIWindow.ShowWindow(RsUIMode.WindowPetProgress);
		}
		else
		{
			// Without an equipped pet there is nothing to care for, so the mode is closed.
			if( RsUIMode.Current == eRsUIMode.Pet_Care)
			{
				RsUIMode.End( eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask );
			}		
		}

	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		RsUIWindow.CloseWindow(RsUIMode.WindowPetProgress);
	}

	public void ShowPetCareList(CDPet cdPet)
	{
		CDPetCare.Get.InitPetData(cdPet, 1 );			// 펫케어 쿨타임 업데이트, 날짜별 소비정보 업데이트
		SetContext(cdPet);
		SetContext(CDPetCare.Get);

		mPetCareSlotDatas.Clear();
		List<DBC_ItemData> petFoodItems = RsGlobalUserMgr.Get.MyData.Inventory.GetItemIDInventoryByItemUseAloneType(Type_ItemUseAloneType.PETFOOD);		
		if(petFoodItems != null && petFoodItems.Count > 0) //인벤토리에 페트푸드가 있는지 체크하고 설정하기
		{
			petFoodItems.Sort( 
				delegate(DBC_ItemData left, DBC_ItemData right)
				{
				return left.SortIndex.CompareTo(right.SortIndex);
				}
			);

			for(int i=0;i<petFoodItems.Count;i++)
			{
				DBC_PetFoodType data = DBC_PetFoodType.GetData( petFoodItems[i].UseAloneValue );
				// Only Default and OnlyFood use types become slots; other types are skipped.
				switch((ePetFoodUseType)data.PetFoodUseType)
				{
				case ePetFoodUseType.Default:		// 기본데이터
				case ePetFoodUseType.OnlyFood:		// 단순히 배고픔 해소
					{
						int count = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(petFoodItems[i].ItemId);
						if(count > 0)
						{
							RsUILayoutItem.DrawData drawdata = new RsUILayoutPetFoodListSlot.ItemSlotData (petFoodItems [i], OnSlotDragging, eRsIndicatorOption.None);
							mPetCareSlotDatas.Add(drawdata);
						}
						else
						{
							// A listed food with zero count is reported and left out of the slots.
							RsUtil.Fabric_Exception(string.Format("[RsUIWindowPetCare.ShowPetCareList] stackItem({0} count is 0", petFoodItems[i].ItemId));
						}
					}
					break;
				}
			}

		}
		else
		{
			// With no food at all the layout is cleared here, and the later UpdateLayoutScrollView
			// runs with zero entries.
			if(LayoutScroll != null)
				LayoutScroll.ClearLayout(false);
		}
		
		CDPetCare.Get.IsEmptyFood = (mPetCareSlotDatas.Count <= 0) ? true : false;
	
		CDPetCare.Get.UpdateTimeText();

		UpdateSubState();
		
		// The scroll position is kept only when the list is rebuilt inside Pet_Care mode.
		UpdateLayoutScrollView(RsUIMode.Current == eRsUIMode.Pet_Care);


	}

	public void UpdateSubState()
	{
		// The food list is hidden while the feeding cooldown runs.
		if(CDPetCare.Get.IsCoolTimeFood)
		{
			m_SubState.SetState(eRsUISubState.Window_Hide);
		}
		else
		{
			m_SubState.SetState(eRsUISubState.Window_Show);
		}
		EventExecuteUpdateInfo();
	}

	public void UpdateLayoutScrollView(bool bShowPosSave=false)
	{
		if(LayoutScroll != null)
		{
			LayoutItemList = LayoutScroll.AutoSettingLayout(bShowPosSave, mPetCareSlotDatas.Count, mPetCareSlotDatas);

			LayoutScroll.RefreshScrollView(true);
		}

		SettingIndicator();	//focusItem 체크
	}
	/// <summary>
	/// Updates only the first slot whose FoodItemId matches.
	/// </summary>
	void SetLayoutItemCount(int itemId, int count)
	{
		for(int i=0; i<LayoutItemList.Count; i++)
		{
			RsUILayoutItem item = LayoutItemList[i];
			if(item != null)
			{
				RsUILayoutPetFoodListSlot slot = item.GetDrawItem<RsUILayoutPetFoodListSlot>();
				if(slot != null && slot.FoodItemId == itemId)
				{
					slot.SetItemCount(count);
					break;
				}
			}
		}
	}

//	========================================================================================================
	public void OnSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutPetFoodListSlot.ItemSlotData itemSlotData)
	{
		// Only the first pet reached during a drag counts; later frames are ignored until
		// GiveFoodItemId is cleared.
		if(GiveFoodItemId > 0)
			return;
		
		RsPetAICtrl pPetAICtrl = null;
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// A sphere cast of radius 2 along the pointer ray counts objects near the pointer, not
		// only those exactly under it.
		RaycastHit[] hits = Physics.SphereCastAll(ray, 2.0f);
		
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider != null)
			{
				// The controller may sit on the hit object, a child or a parent; the loop stops at
				// the first one in the hit array, and if that is not the player's pet nothing is
				// fed.
				pPetAICtrl = hit.collider.gameObject.GetComponentInChildren<RsPetAICtrl>();
				
				if (pPetAICtrl == null)
				{
					pPetAICtrl = hit.collider.gameObject.GetComponentInParent<RsPetAICtrl>();
				}
				
				if (pPetAICtrl != null)
				{
					break;
				}
			}
		}
		if (pPetAICtrl != null && pPetAICtrl.isMyPet && itemSlotData != null && itemSlotData.itemData != null && itemSlotData.itemData.ItemId > 0)
		{
			SelectElapsedSeconds = 0f;
			GiveFoodItemId = itemSlotData.itemData.ItemId;

			// 주는 아이템 개수 감소.
			int nCurCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(itemSlotData.itemData.ItemId);
			// Example: with 3 in the inventory the slot and the held effect show 2.
			int nLeftCount = nCurCount - 1;

			// Layout에 있는 데이터 표시
			SetLayoutItemCount(GiveFoodItemId, nLeftCount);
			// 펫이 먹는 이펙트 위치를 손으로 잡기 위해서
			CDFarmData.Get.SetGetItemHaveCount(nLeftCount);
			// 펫이 먹는 모션....
			if(RsPetManager.MyPetAICtrl != null)
			{
				RsPetManager.MyPetAICtrl.GiveFoodAnimation();
			}

			RsUIEffectHandler effHandle = drawItem.GetComponent<RsUIEffectHandler>();
			if(effHandle != null)
			{
				effHandle.Effect_Spawn();
			}
		}
	}


	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		CDPetCare.Get.UpdateTimeText();

		if (GiveFoodItemId > 0)
		{
			SelectElapsedSeconds += RealTime.deltaTime;
		
			// If the drag is still held 5 seconds after feeding, the drag is stopped and
			// GiveFoodItemId cleared, so DraggingEnd sends no request.
			if (SelectElapsedSeconds > 5 && CurrentDragDropItem != null)											// 선택 취소
			{
				CurrentDragDropItem.StopDragging();
				CurrentDragDropItem = null;
				GiveFoodItemId = 0;
			}
		}
	}
//	========================================================================================================

	private void SettingIndicator()
	{
		if(FocusItemId == 0)			// nothing focus item. 
			return;

		// During the food cooldown the highlight request is discarded rather than kept.
		if(CDPetCare.Get.IsCoolTimeFood == true)				// 펫먹이주기 쿨타임이 남아 있으면
		{
			FocusItemId = 0;				// 펫오더용 마크 표시않함
			return;
		}

		// Returns without clearing FocusItemId, so the highlight waits for a later layout build.
		if(LayoutItemList == null)
			return;
		
		for(int i=0; i<LayoutItemList.Count; i++)
		{			
			RsUILayoutItem item = LayoutItemList[i];
			RsUILayoutPetFoodListSlot.ItemSlotData drawdata = item.GetDrawData<RsUILayoutPetFoodListSlot.ItemSlotData>();
			if(drawdata != null)
			{
				// Every slot is reset first so only the matching one carries the indicator.
				drawdata.IndicatorOption = eRsIndicatorOption.None;
				if(drawdata.itemData.ItemId == FocusItemId)
				{
					drawdata.IndicatorOption = eRsIndicatorOption.DespawnByTouch;
					LayoutScroll.FocusLayoutRect(item);
				}				
			}
		}
		
		// The scroll view's current items then redraw their indicators from the changed draw data.
		List<RsUILayoutItem> items = LayoutScroll.GetLayoutItems();
		for(int i=0; i<items.Count; i++)
		{			
			RsUILayoutItem item = items[i];
			RsUILayoutPetFoodListSlot drawItem = item.GetDrawItem<RsUILayoutPetFoodListSlot>();
			if(drawItem != null)
			{
				drawItem.UpdateIndicator();
			}
		}
		
		FocusItemId = 0;
	}

//  펫 정보보기 윈도우 ========================================================================================================
	public void OnButton_PetInfo()
	{
		CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
		if(equipPet != null)
		{
			RsUIMode.WindowPetPopupInfo.SetInfo(equipPet);
		}
	
	}


	public void OnButton_DoDefaultAction()
	{
		if(CDPetCare.Get.IsCoolTimeDefaultAct)						// 기본액션 쿨타임 중일때는 리턴
			return;

		CDPet pet = CDPetCare.Get.Pet;
		if(pet != null)
		{
			DBC_PetDefaultAction petDefaultAct = CDPetCare.Get.PetDefaultAction;
			if(petDefaultAct != null)
			{
				if(RsPetManager.MyPetAICtrl != null)
				{
					// The feeding animation is reused for the default action.
					RsPetManager.MyPetAICtrl.GiveFoodAnimation();
				}
				RsTask.Get.Request(RsRequest._DoDefaultAction(pet.PetUid, petDefaultAct.PDAFoodId), false, null);
			}
		}

	}



	public void OnButton_PassPetFoodCoolTime()
	{
		Ref_PriceType priceType = Ref_PriceType.CASH;
		// The confirmation box appears only when this check passes; otherwise a not-enough message
		// is shown.
		bool isValid = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, CDPetCare.Get.ResetFoodCoolTimePrice, true);
		if(isValid)
		{
			string priceTxtstr = RsUtil.GetPriceName(Ref_PriceType.CASH);
			// Without a price name no box appears and no request is made.
			if(string.IsNullOrEmpty(priceTxtstr) == false)
			{
				RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask
				                , delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
				                {
					if(result == Type_MessageBoxResult.Yes)
					{
						CDPet pet = CDPetCare.Get.Pet;
						if(pet != null)
						{
							RsTask.Get.Request(RsRequest._PassPetFoodCoolTime(pet.PetUid), false, null);
						}
					}
				}, CDPetCare.Get.ResetFoodCoolTimePrice, priceTxtstr);
			}
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox(priceType);
		}
	}

	public void OnEndDefaultAction()
	{
		CDPetCare.Get.UpdateTimeText();
		CDPetCare.Get.UpdateGFPoint();
		EventExecuteUpdateInfo();
	}

	public void OnEndGiveFood()
	{
		// Clears the pending give, shows or hides the list by cooldown, and rebuilds the layout
		// keeping the scroll position.
		GiveFoodItemId = 0;
		UpdateSubState();
		UpdateLayoutScrollView(true);
	}
}

/*
 * Shows the upgrade progress of one placed field object: a bar, the time left and the price to
 * skip the wait. SetUpgradeProgressInfo looks the object up by client key and reads the next
 * grade's growth time and pass price. Update then refreshes the display each frame until the end
 * time passes, and FinishUpgrade marks the balloon done. While spawned, the balloon listens to
 * global click and input events. Clicks outside it, pointer moves and drags close all
 * upgrade-progress balloons. Clicking the balloon asks the player to confirm paying the pass
 * price.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;
using System;


public class RsUIUpgradeProgressFieldBalloon : RsUIFieldBalloon
{
	public float GrowthTime;
	public DateTime EndTime;

	public UIProgressBar ProgressBar;
	public UILabel RemainTimeLabel;
	public UILabel ItemNameLabel;
	public UILabel PassPriceLabel;
	public UISprite PassPriceSprite;
	int PassPriceValue;
	int CurrentPassPriceValue = 0;

	CDFieldObject FieldObject;
	long FieldObject_ClientKey;

	bool IsDone = false;
	Ref_PriceType PassPriceType = Ref_PriceType.CASH;

	RsUIMessageBox MsgBox_CasyPayAsk;
	bool initEventFunc = false;

	public RsUIUpgradeProgressFieldBalloon() { }

	public void SetUpgradeProgressInfo(long UniqueKey)
	{
		CDFieldObject currentFieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey(UniqueKey);
		
		if (currentFieldObject != null)
		{
			// The key and object are stored before the item lookups, so an early return below
			// keeps the new key with the old timing values.
			FieldObject_ClientKey = UniqueKey;
			FieldObject = currentFieldObject;
			
			DBC_ItemData currentData = DBC_ItemData.GetData(currentFieldObject.Item_ID);
			if (currentData == null)
			{
				return;
			}
			
			// The next grade is the current grade plus one in the same item group; -1 means no
			// such item and stops setup.
			int nextItemID = RsNetGameData.Get.GetNextGradeItemID(currentData.ItemGroupId, currentData.Grade + 1);
			if (nextItemID == -1)
			{
				return;
			}
			
			DBC_ItemData nextData = DBC_ItemData.GetData(nextItemID);
			if (nextData == null)
			{
				return;
			}
			
			EndTime = currentFieldObject.UpgradeTime;
			GrowthTime = nextData.GrowthTime;
			PassPriceValue = nextData.PassPriceValue;
			CurrentPassPriceValue = nextData.PassPriceValue;
			PassPriceType = nextData.PassPriceType;
			
			if (ItemNameLabel != null)
			{
				ItemNameLabel.text = nextData.Name;
			}

			if (PassPriceLabel != null)
			{
				PassPriceLabel.text = GetPassPrice().ToString();
			}
			
			if (PassPriceSprite != null)
			{
				DBC_PriceType priceType = DBC_PriceType.GetData((int)PassPriceType);
				if (priceType != null)
				{
					PassPriceSprite.spriteName = priceType.SmallIcon;
				}
			}

			// IsDone is reset only when every lookup succeeded.
			IsDone = false;
		}
		else
		{
		}
	}
	
	int GetPassPrice()
	{
		TimeSpan time = EndTime - RsTimeSystem.UtcNow;
		float totalSeconds = (float)time.TotalSeconds;
		// The price shrinks in proportion to the time left, is rounded up, and is clamped between
		// 1 and the full price. For example, a price of 10, growth time 600 and 90 seconds left
		// give 1.5, then 2. Past the end time, the value goes negative and becomes 1.
		float f = PassPriceValue * totalSeconds / GrowthTime;
		f = (int)Math.Ceiling(f);
		f = Math.Max(1, f);
		f = Math.Min(PassPriceValue, f);
		return (int)f;
	}

	void Update()
	{
		if (IsDone) return;

		// Once the end time passes, the bar and label stop updating. If FinishUpgrade cannot find
		// the object's action controller, IsDone stays false and the finish is retried every
		// frame.
		if (EndTime <= RsTimeSystem.UtcNow)
		{
			FinishUpgrade(FieldObject_ClientKey);
			return;
		}

		TimeSpan time = EndTime - RsTimeSystem.UtcNow;

		if (ProgressBar != null)
		{
			// Example: 150 seconds left of 600 gives 0.25, so the bar shows 0.75.
			float per = (float)time.TotalSeconds / GrowthTime;
			ProgressBar.value = 1 - per;
		}
		
		if (RemainTimeLabel != null)
		{
			RemainTimeLabel.text = RsUtil.GetLabelTime((int)time.TotalSeconds);
		}

		CurrentPassPriceValue = GetPassPrice();
		if (PassPriceLabel != null)
		{
			PassPriceLabel.text = CurrentPassPriceValue.ToString();
		}
    }

	public void FinishUpgrade(long FieldObject_ClientKey)
	{
		RsPlacementObject currentObject = ObjectManager.instance.GetFurnitureByClientKey(FieldObject_ClientKey);
		if (currentObject != null)
		{
			RsFieldActionCtrl actionCtrl = currentObject.GetComponentInChildren<RsFieldActionCtrl>();
			if (actionCtrl != null)
			{
				actionCtrl.CheckFinishUpgrade();
				IsDone = true;
			}
			else
			{
			}
		}
		else
		{
		}
	}

	public override void OnSpawned()
	{
		base.OnSpawned();

		// The flag keeps a repeated spawn from subscribing the handlers twice; despawn and destroy
		// both clear it.
		if (initEventFunc == false)
		{
			UICamera.onClickEvent += OnClickEvent;
			RsInputManager.OnInputEvent += OnInputEvent;
			initEventFunc = true;
		}
	}

	public override void OnDespawned()
	{
		base.OnDespawned();

		// EventRegist & MsgBox Close
		if (initEventFunc == true)
		{
			RsInputManager.OnInputEvent -= OnInputEvent;
			UICamera.onClickEvent -= OnClickEvent;
			initEventFunc = false;
		}

		// Only a dialog that is still open is closed; the dialog's callback clears the field once
		// it has been answered.
		if (MsgBox_CasyPayAsk != null && RsUIGlobalCommon.Get.IsHaveMsgBox(MsgBox_CasyPayAsk) == true)
		{
			MsgBox_CasyPayAsk.CloseMsgBox();
			MsgBox_CasyPayAsk = null;
		}
	}

	public void OnDestroy()
	{
		// EventRegist & MsgBox Close
		if (initEventFunc == true)
		{
			RsInputManager.OnInputEvent -= OnInputEvent;
			UICamera.onClickEvent -= OnClickEvent;
			initEventFunc = false;
		}

		if (MsgBox_CasyPayAsk != null && RsUIGlobalCommon.Get.IsHaveMsgBox(MsgBox_CasyPayAsk) == true)
		{
			MsgBox_CasyPayAsk.CloseMsgBox();
			MsgBox_CasyPayAsk = null;
		}
	}

	public override void OnClick()
	{
		if (ObjectManager.instance.isEditMode == true) return;

		// If the payment check fails, the not-enough message is shown and no dialog opens.
		if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(Ref_PriceType.CASH, CurrentPassPriceValue, true) == false)
		{
			RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
			return;
		}

		CDFieldObject currentFieldObj = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey(FieldObject_ClientKey);
		if (currentFieldObj != null)
		{
			DBC_PriceType priceType = DBC_PriceType.GetData((int)PassPriceType);

			MsgBox_CasyPayAsk = RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
			{
				// The field is cleared first, so a later despawn does not try to close a dialog
				// that is already finished.
				MsgBox_CasyPayAsk = null;

				switch (result)
				{
					case Type_MessageBoxResult.OK:
						// On OK, the progress balloon is re-set for this object, and the upgrade
						// result window is requested for the matching placed object.
						RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(currentFieldObj, true);

						RsPlacementObject currentObject = ObjectManager.instance.GetFurnitureByClientKey(FieldObject_ClientKey);
						if (currentObject != null)
						{
							RsFieldActionCtrl actionCtrl = currentObject.GetComponentInChildren<RsFieldActionCtrl>();
							if (actionCtrl != null)
							{
								RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult(currentObject, actionCtrl.CraftingType, true);
							}
							else
							{

							}
						}
						else
						{

						}
						break;
				}
			}, CurrentPassPriceValue, priceType.Name);
		}
	}

	private void CloseBalllon()
	{
		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.CloseBalloonAll(Ref_BalloonIconType.UPGRADEPROGRESS);

			// A missing ObjectManager counts as neither edit mode nor a friend's home.
			bool isEditMode = ObjectManager.instance != null ? ObjectManager.instance.isEditMode : false;
			bool isFriendHome = ObjectManager.instance != null ? ObjectManager.instance.isFriendHome : false;
			RsUIPanelFieldBalloon.Get.SettingUpgradeObjectBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, (isEditMode || isFriendHome));
		}
	}

	public void OnClickEvent(GameObject go)
	{
		RsUIUpgradeProgressFieldBalloon upgradeProgressBalloon = go.GetComponentInParent<RsUIUpgradeProgressFieldBalloon>();
		// A click anywhere outside this balloon's hierarchy closes the upgrade-progress balloons.
		if (upgradeProgressBalloon != this)
		{
			CloseBalllon();
		}
	}

	public void OnInputEvent(eRsInputEvent inputEvent, object obj)
	{
		bool isClose = false;

		switch (inputEvent)
		{
			case eRsInputEvent.OnMouseMove:
			case eRsInputEvent.OnDragMove:
				isClose = true;
				break;
			
			case eRsInputEvent.OnDown_FieldDepthChecker:
				RsPlacementObject placementObject = obj as RsPlacementObject;
				if (placementObject == null)
				{
					isClose = true;
				}
				else
				{
					// A tap on another object keeps the balloons open only when that object is
					// itself in upgrade progress. A tap on an object with null context data also
					// keeps them open.
					if (placementObject.contextData != null &&
						placementObject.contextData.FieldObject_ClientKey != FieldObject.FieldObject_ClientKey &&
						(placementObject.contextData.FieldObjectState & eFieldObjectState.UpgradeProgress) != eFieldObjectState.UpgradeProgress)
					{
						isClose = true;
					}
				}

				break;
		}

		if (isClose)
		{
			CloseBalllon();
		}
	}
}

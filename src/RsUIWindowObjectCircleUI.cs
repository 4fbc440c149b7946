/*
 * A ring of edit buttons around the object currently attached in ObjectManager during room
 * editing. ShowCircleUI enables buttons from the object's kind, its sell and keep flags and its
 * upgrade state, and sets up the food password badge through UpdateFoodPasswordState. Each frame
 * in edit mode, OnUpdateUI moves the window to follow the object. It also enables sell and keep
 * again once an upgradeable object's CheckUpgradeStatus turns false. If the attached object is
 * gone, the window hides itself and reports it. isShow gates this per-frame work, and
 * isOnHideAfter tells whether hiding has completed.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowObjectCircleUI : RsUIWindow
{
	public DragAreaCtrl  DragArea_BG;
	public RsUIButton    FlipButton;
	public RsUIButton    SellButton;
	public RsUIButton    KeepButton;
	public RsUIButton    CancelButton;
	public RsUIButton    InfoButton;
	public RsUIButton    ComfirmButton;
	public RsUIButton FoodPasswordButton;
	public UILabel UnlockLabel;
	public UILabel LockNumbersLabel;
	public UIWidget GroupLockPasswordWidget;
	public UISprite LockIconSprite;
	public RsUIChildWidgetAlign PasswordAlign;

	bool    isShow = false;
	/// <summary>
	/// Created with capacity PasswordMaxCount; slot i shows the password entry at position i.
	/// </summary>
	public List<UILabel> GroupPasswordNumberLabel = new List<UILabel>(CDFoodPassword.PasswordMaxCount);
	public List<UISprite> GroupPasswordNPCSprite = new List<UISprite>(CDFoodPassword.PasswordMaxCount);

	/// <summary>
	/// False from ShowCircleUI until OnHideAfter runs.
	/// </summary>
	public bool isOnHideAfter = true;

	public void ShowCircleUI()
	{
		isShow = true;
		isOnHideAfter = false;

		UpdateFoodPasswordState();
		ShowWindow();

		// The tutorial disables every button and hides the password button, overriding the state
		// UpdateFoodPasswordState set above.
		if (Constants.IsStartTutorial)
		{
			FlipButton.isEnabled = false;
			SellButton.isEnabled = false;
			KeepButton.isEnabled = false;
			CancelButton.isEnabled = false;
			InfoButton.isEnabled = false;
			ComfirmButton.isEnabled = false;
			FoodPasswordButton.gameObject.SetActive(false);

		}
		else
		{
			CancelButton.isEnabled = true;
			InfoButton.isEnabled = true;
			ComfirmButton.isEnabled = true;
            // Wall furniture cannot be flipped.
            if (ObjectManager.instance.attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
            {
                FlipButton.isEnabled = false;
            }
            else
            {
                FlipButton.isEnabled = true;
            }

			bool def = ObjectManager.instance.attachObject.isSell;
			bool kp = ObjectManager.instance.attachObject.isKeep;

			// An upgradeable object whose CheckUpgradeStatus is true gets sell and keep disabled;
			// OnUpdateUI enables them again once the check turns false.
			if (ObjectManager.instance.attachObject.dbcItemData.Upgradeable && ObjectManager.instance.attachObject.CheckUpgradeStatus())
			{
				def = false;
				kp = false;
			}

			SellButton.isEnabled = def;
			KeepButton.isEnabled = kp;

			//localRoom 버튼 뭉치를 보고 있는 상태라면 Zone Edit BG창과 겹칠 수 있기 때문에 제거해 준다.
			if (RsUIMode.WindowZoneEdit.IsShowWindow)
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.EDITMODE_ZONE);
		}
	}

	public void HideCircleUI()
	{
		isShow = false;
		RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = false;
		CloseWindow();
	}

	public void UpdateFoodPasswordState()
	{
		bool isActive = false;
		CDFieldObject contextData = ObjectManager.instance.attachObject.contextData;
		// The password badge appears only for eatable objects with a remaining count above 0;
		// otherwise the button is hidden.
		if (contextData != null && contextData.ItemData != null && contextData.ItemData.Eatable && contextData.RemainCount > 0)
		{
			isActive = true;
			bool isComponentOrder = false;
			bool isHavePassword = false;
			List<int> passwordNums = null;
			CDFoodPassword.PasswordColor color = CDFoodPassword.PasswordColor.Max;

			// When the same field object is being placed again, the last password is copied onto
			// this object's context as a new list. Without a last password, the context is left
			// unchanged and the badge shows as unlocked.
			if (RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject)
			{
				if (CDFoodPassword.Get.isHaveLastPassword)
				{
					isHavePassword = true;
					color = CDFoodPassword.Get.lastPasswordColor;
					passwordNums = CDFoodPassword.Get.lastPasswordNumbs;
					contextData.foodPasswordColor = (int)color;
					contextData.foodPasswordList = new List<int>(passwordNums);
					contextData.isHavePassword = true;
				}
			}
			else
			{
				if (contextData.isHavePassword)
				{
					isHavePassword = true;
					color = (CDFoodPassword.PasswordColor)contextData.foodPasswordColor;
					passwordNums = contextData.foodPasswordList;
				}
			}




			if(isHavePassword)
			{
				for (int i = 0; i < passwordNums.Count; i++)
				{
					// Any value of 10 or more switches to per-slot display, where values of 10 or
					// more are NPC icons and the rest are digits. [3, 12, 5] shows label "3", an
					// NPC sprite, then label "5".
					if (passwordNums[i] >= 10)
					{
						isComponentOrder = true;
						break;
					}
				}

				string passwordNumString = string.Empty;
				for(int i=0; i<passwordNums.Count; i++)
				{
					int passwordNum = passwordNums[i];
					if (isComponentOrder)
					{
						bool isNPC = passwordNum >= 10;
						if (isNPC)
						{
							GroupPasswordNPCSprite[i].spriteName = CDFoodPassword.NPCIconPath(passwordNum);
						}
						else
						{
							GroupPasswordNumberLabel[i].text = passwordNum.ToString();
						}
						GroupPasswordNPCSprite[i].gameObject.SetActive(isNPC);
						GroupPasswordNumberLabel[i].gameObject.SetActive(!isNPC);
					}
					else
					{
						// Each single-digit value adds one character, so inserting at i appends
						// it; [1, 2, 3] gives "123".
						passwordNumString = passwordNumString.Insert(i, passwordNum.ToString());
					}
				}
				if (!isComponentOrder)
				{
					LockNumbersLabel.text = passwordNumString;
				}
			}

			// With no password, color stays Max.
			LockIconSprite.spriteName = CDFoodPassword.FoodLockColorIconPath(color);
			UnlockLabel.gameObject.SetActive(!isHavePassword);
			// Exactly one of the three displays is active: unlocked, a digit string, or per-slot
			// icons.
			LockNumbersLabel.gameObject.SetActive(isHavePassword && !isComponentOrder);
			GroupLockPasswordWidget.gameObject.SetActive(isHavePassword && isComponentOrder);
			PasswordAlign.ReAlign();
		}
		FoodPasswordButton.gameObject.SetActive(isActive);

	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		isOnHideAfter = true;
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		try
		{
			if (ObjectManager.instance != null)
			{
				if (isShow)
				{
					if (ObjectManager.instance.isEditMode)
					{
						if (ObjectManager.instance.attachObject != null)
						{
							ObjectManager.instance.MoveCircleUI(gameObject);
							if (ObjectManager.instance.attachObject.dbcItemData != null && ObjectManager.instance.attachObject.dbcItemData.Upgradeable && !ObjectManager.instance.attachObject.CheckUpgradeStatus())
							{
								if (ObjectManager.instance.attachObject.isSell && !SellButton.isEnabled)
								{
									SellButton.isEnabled = true;
								}

								if (ObjectManager.instance.attachObject.isKeep && !KeepButton.isEnabled)
								{
									KeepButton.isEnabled = true;
								}
							}
						}
						else
						{
							// If the attached object is null while the window is shown in edit
							// mode, the window hides and a critical exception is reported.
							HideCircleUI();
							RsDebug.Fabric_Critical_Exception("RsUIWindowObjectCircle.OnUpdateUI [ attachObject is null. ]");
						}
					}
				}
			}
		}
		catch (Exception) { }

	}
}

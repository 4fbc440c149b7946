/*
 * Keeps the HUD's animated counters for gold, cash, heart, experience and inventory fill. Each
 * counter is a CDHudValue whose GetOriginalValue delegate reads the live profile, level info or
 * inventory, and those sources are held through weak references. Callers first mark the counters
 * that are about to change with one of the SettingBegin overloads. The counters then animate
 * toward fresh originals through SetTargetByOriginal and the per-frame Update. SettingEnd settles
 * any counter still waiting. Changes to the heart counter's status also switch the heart count
 * shown by CDVisitInfo while the friend room window is open.
 */
using System;
using Newtonsoft.Json;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class CDHudDisplay : EZData.Context
{
	///--------------------------------------------------------------------------------------------
	protected static System.WeakReference mWeakGet;

	public static CDHudDisplay Get
	{
		get
		{
			// Returns null in three cases: Get was never set, it was cleared with null, or the
			// instance was collected.
			if (null != mWeakGet && null != mWeakGet.Target)
			{
				return mWeakGet.Target as CDHudDisplay;
			}

			return null;
		}

		set
		{
			// Assigning null drops the reference. Assigning the instance already held keeps the
			// existing reference, and any other instance gets a new one.
			if (null != value)
			{
				if (null == mWeakGet || mWeakGet.Target != value)
				{
					mWeakGet = new System.WeakReference(value);
				}
				else
				{
					CDHudDisplay oldValue = mWeakGet.Target as CDHudDisplay;

					if (oldValue != value)
					{
						mWeakGet = new System.WeakReference(value);
					}
				}
			}
			else
			{
				mWeakGet = null;
			}
		}
	}

	///--------------------------------------------------------------------------------------------
	protected System.WeakReference mWeakOriginalProfile;

	/// <summary>
	/// GetOriginalGold, GetOriginalCash, GetOriginalHeart and UpdateForce read through this with no
	/// null check, so the profile must still be alive when they run.
	/// </summary>
	protected CDProfile OriginalProfile
	{
		get
		{
			if (null != mWeakOriginalProfile && null != mWeakOriginalProfile.Target)
			{
				return mWeakOriginalProfile.Target as CDProfile;
			}

			return null;
		}

		set
		{
			if (null != value)
			{
				if (null == mWeakOriginalProfile || mWeakOriginalProfile.Target != value)
				{
					mWeakOriginalProfile = new System.WeakReference(value);
				}
				else
				{
					CDProfile oldValue = mWeakOriginalProfile.Target as CDProfile;

					if (oldValue != value)
					{
						mWeakOriginalProfile = new System.WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalProfile = null;
			}
		}
	}

	///--------------------------------------------------------------------------------------------
	protected System.WeakReference mWeakOriginalLevelInfo;

	/// <summary>
	/// GetOriginalUserExp and UpdateForce dereference this directly, so the level info must outlive
	/// their calls.
	/// </summary>
	protected CDLevelInfo OriginalLevelInfo
	{
		get
		{
			if (null != mWeakOriginalLevelInfo && null != mWeakOriginalLevelInfo.Target)
			{
				return mWeakOriginalLevelInfo.Target as CDLevelInfo;
			}

			return null;
		}

		set
		{
			if (null != value)
			{
				if (null == mWeakOriginalLevelInfo || mWeakOriginalLevelInfo.Target != value)
				{
					mWeakOriginalLevelInfo = new System.WeakReference(value);
				}
				else
				{
					CDLevelInfo oldValue = mWeakOriginalLevelInfo.Target as CDLevelInfo;

					if (oldValue != value)
					{
						mWeakOriginalLevelInfo = new System.WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalLevelInfo = null;
			}
		}
	}
	///--------------------------------------------------------------------------------------------
	protected System.WeakReference mWeakOriginalInventory;

	/// <summary>
	/// GetOriginalCurrentInventorySlotCount and UpdateForce dereference this directly, so the
	/// inventory must outlive their calls.
	/// </summary>
	protected CDInventory OriginalInventory
	{
		get
		{
			if (null != mWeakOriginalInventory && null != mWeakOriginalInventory.Target)
			{
				return mWeakOriginalInventory.Target as CDInventory;
			}

			return null;
		}

		set
		{
			if (null != value)
			{
				if (null == mWeakOriginalInventory || mWeakOriginalInventory.Target != value)
				{
					mWeakOriginalInventory = new System.WeakReference(value);
				}
				else
				{
					CDInventory oldValue = mWeakOriginalInventory.Target as CDInventory;

					if (oldValue != value)
					{
						mWeakOriginalInventory = new System.WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalInventory = null;
			}
		}
	}

	/// <summary>
	/// Each counter is bound to its source in the constructor; the static SettingBegin overloads
	/// pick which ones enter the waiting state.
	/// </summary>
	public CDHudValue Gold = new CDHudValue();
	public CDHudValue Cash = new CDHudValue();
	public CDHudValue Heart = new CDHudValue();
	public CDHudLevelInfo LevelInfo = new CDHudLevelInfo();
	public CDHudInventoryGageInfo InventoryGageInfo = new CDHudInventoryGageInfo();

	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// IsSquare property. This value has a default of false.
	/// </summary>
	private readonly EZData.PropertyBool _privateIsSquareProperty = new EZData.PropertyBool();

	/// <summary>
	/// IsSquare public property access.
	/// </summary>
	public EZData.PropertyBool IsSquareProperty
	{
		get { return _privateIsSquareProperty; }
	}

	/// <summary>
	/// The IsSquare value.
	/// </summary>
	public bool IsSquare
	{
		get { return IsSquareProperty.GetValue(); }
		set { IsSquareProperty.SetValue( value ); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// ChannelID property. This value has a default of null.
	/// </summary>
	private readonly EZData.PropertyString _privateChannelIDProperty = new EZData.PropertyString();
	/// <summary>
	/// ChannelID public property access.
	/// </summary>
	public EZData.PropertyString ChannelIDProperty
	{
		get { return _privateChannelIDProperty; }
	}

	/// <summary>
	/// The ChannelID value.
	/// </summary>
	public string ChannelID
	{
		get { return ChannelIDProperty.GetValue(); }
		set { ChannelIDProperty.SetValue( value ); }
	}
	///--------------------------------------------------------------------------------------------
	/// <summary>
	/// SquareFieldName property. This value has a default of null.
	/// </summary>
	private readonly EZData.PropertyString _privateSquareFieldNameProperty = new EZData.PropertyString();
	/// <summary>
	/// SquareFieldName public property access.
	/// </summary>
	public EZData.PropertyString SquareFieldNameProperty
	{
		get { return _privateSquareFieldNameProperty; }
	}

	/// <summary>
	/// The SquareFieldName value.
	/// </summary>
	public string SquareFieldName
	{
		get { return SquareFieldNameProperty.GetValue(); }
		set { SquareFieldNameProperty.SetValue( value ); }
	}
	///--------------------------------------------------------------------------------------------

	public CDHudDisplay(CDProfile profile, CDLevelInfo lvInfo, CDInventory inventory)
	{
		// The delegates are wired before anything else, because SetTargetByOriginal, SettingEnd
		// and the ZeroResultObj path in CDHudValue.Update all call GetOriginalValue.
		Gold.GetOriginalValue = this.GetOriginalGold;
		Cash.GetOriginalValue = this.GetOriginalCash;
		Heart.GetOriginalValue = this.GetOriginalHeart;
		LevelInfo.GetOriginalValue = this.GetOriginalUserExp;
		InventoryGageInfo.GetOriginalValue = this.GetOriginalCurrentInventorySlotCount;
		// Only Heart gets a status callback, so only its status transitions reach
		// OnStatusChangeHeart.
		Heart.OnStatusChange = this.OnStatusChangeHeart;

		this.OriginalProfile = profile;
		this.OriginalLevelInfo = lvInfo;
		this.OriginalInventory = inventory;


		// profile, lvInfo and inventory are dereferenced here, so none of them may be null.
		profile.SetHudDisplay(this);
		lvInfo.SetHudDisplay(this);
		inventory.SetHudDisplay(this);

		// The most recently constructed display replaces any earlier one as the target of the
		// static SettingBegin/SettingEnd calls.
		CDHudDisplay.Get = this;
	}

	/// <summary>
	/// Counters still in None ignore this, because SetTargetValue refuses that status. A counter in
	/// WaitResultObj moves to ZeroResultObj first, then retargets from the value it currently
	/// shows.
	/// </summary>
	public void SetTargetByOriginal()
	{
		Gold.SetTargetByOriginal();
		Cash.SetTargetByOriginal();
		Heart.SetTargetByOriginal();
		LevelInfo.SetTargetByOriginal();
		InventoryGageInfo.SetTargetByOriginal();
	}

	/// <summary>
	/// SetValue only takes effect for counters whose status is None, so counters in the middle of a
	/// setting are left alone.
	/// </summary>
	public void UpdateForce()
	{
		Gold.SetValue(OriginalProfile.Gold);
		Cash.SetValue(OriginalProfile.Cash);
		Heart.SetValue(OriginalProfile.Heart);
		LevelInfo.SetValue(OriginalLevelInfo.UserExp);
		InventoryGageInfo.SetValue(OriginalInventory.CurrentInventorySlotCount);
	}

	/// <summary>
	/// Call once per frame; CDHudValue.Update advances only counters in WaitResultObj,
	/// HaveResultObj or ZeroResultObj.
	/// </summary>
	public void Update()
	{
		Gold.Update();
		Cash.Update();
		Heart.Update();
		LevelInfo.Update();
		InventoryGageInfo.Update();
	}

	public long GetOriginalGold()
	{
		return OriginalProfile.Gold;
	}

	public long GetOriginalCash()
	{
		return OriginalProfile.Cash;
	}

	public long GetOriginalHeart()
	{
		return OriginalProfile.Heart;
	}

	public long GetOriginalUserExp()
	{
		return OriginalLevelInfo.UserExp;
	}

	public long GetOriginalCurrentInventorySlotCount()
	{
		return OriginalInventory.CurrentInventorySlotCount;
	}

	/// <summary>
	/// Only strictly positive amounts mark a counter, and cash uses the sum of cashFree and
	/// cashPay. For example, gold 0, cashFree 10 and cashPay 0 mark Cash and, with the default item
	/// flag, the inventory gauge. Nothing happens when no display is registered.
	/// </summary>
	public static void SettingBegin(UserMoney adjustMoney, bool item = true)
	{
		if (CDHudDisplay.Get != null)
		{
			if (adjustMoney.gold > 0)
			{
				CDHudDisplay.Get.Gold.SettingBegin();
			}

			if ((adjustMoney.cashFree + adjustMoney.cashPay) > 0)
			{
				CDHudDisplay.Get.Cash.SettingBegin();
			}

			if (adjustMoney.heart > 0)
			{
				CDHudDisplay.Get.Heart.SettingBegin();
			}

			if (item)
			{
				CDHudDisplay.Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	/// <summary>
	/// Same as the UserMoney overload, plus an experience flag that marks LevelInfo.
	/// </summary>
	public static void SettingBegin(bool exp, UserMoney adjustMoney, bool item = true)
	{
		if (CDHudDisplay.Get != null)
		{
			if (exp)
			{
				CDHudDisplay.Get.LevelInfo.SettingBegin();
			}

			if (adjustMoney.gold > 0)
			{
				CDHudDisplay.Get.Gold.SettingBegin();
			}

			if ((adjustMoney.cashFree + adjustMoney.cashPay) > 0)
			{
				CDHudDisplay.Get.Cash.SettingBegin();
			}

			if (adjustMoney.heart > 0)
			{
				CDHudDisplay.Get.Heart.SettingBegin();
			}
			if (item)
			{
				CDHudDisplay.Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	/// <summary>
	/// Called with all defaults, this marks only the inventory gauge, because item defaults to
	/// true.
	/// </summary>
	public static void SettingBegin(bool exp = false, bool gold = false, bool cash = false, bool heart = false, bool item = true)
	{
		if (CDHudDisplay.Get != null)
		{
			if (exp)
			{
				CDHudDisplay.Get.LevelInfo.SettingBegin();
			}

			if (gold)
			{
				CDHudDisplay.Get.Gold.SettingBegin();
			}

			if (cash)
			{
				CDHudDisplay.Get.Cash.SettingBegin();
			}

			if (heart)
			{
				CDHudDisplay.Get.Heart.SettingBegin();
			}
			if (item)
			{
				CDHudDisplay.Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	/// <summary>
	/// Maps one reward type to one counter: userExp to LevelInfo, gold to Gold, jewel to Heart,
	/// moneyFree to Cash, and item to the inventory gauge. Any other type marks nothing.
	/// </summary>
	public static void SettingBegin(Reward reward)
	{
		if(CDHudDisplay.Get != null)
		{
			switch (reward.rewardType) 
			{
			case (int)eRewardType.userExp: 
				{
					CDHudDisplay.Get.LevelInfo.SettingBegin ();
				}
				break;
			case (int)eRewardType.gold:
				{
					CDHudDisplay.Get.Gold.SettingBegin ();
				}
				break;
			case (int)eRewardType.jewel:
				{
					CDHudDisplay.Get.Heart.SettingBegin ();
				}
				break;
			case (int)eRewardType.moneyFree:
				{
					CDHudDisplay.Get.Cash.SettingBegin ();
				}
				break;
			case (int)eRewardType.item:
				{
					CDHudDisplay.Get.InventoryGageInfo.SettingBegin ();
				}
				break;
			default:
				break;
			}
		}
	}

	public static void SettingEnd()
	{
		if(CDHudDisplay.Get != null)
		{
			CDHudDisplay.Get.SettingEndValue();
		}
	}

	/// <summary>
	/// Each counter's SettingEnd acts only on a counter still in WaitResultObj; counters already
	/// animating are unaffected.
	/// </summary>
	protected void SettingEndValue()
	{
		Gold.SettingEnd();
		Cash.SettingEnd();
		Heart.SettingEnd();
		LevelInfo.SettingEnd();
		InventoryGageInfo.SettingEnd();
	}

    /// <summary>
    /// Runs on every assignment to Heart.Status, even when the value does not change. At max hearts
    /// the count is hidden whatever the status. Otherwise ForceUpdate hides it and the three
    /// waiting statuses show it; any other status leaves it unchanged.
    /// </summary>
    public void OnStatusChangeHeart()
    {
        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
        {
            if (RsGlobalUserMgr.Get.MyData.Profile.IsHeartMax)
            {
                CDVisitInfo.Get.IsShowHeartCount = false;
                return;
            }

            switch (Heart.Status)
            {
                case eRsHudStatus.ForceUpdate:
                    CDVisitInfo.Get.IsShowHeartCount = false;
                    break;
                case eRsHudStatus.WaitResultObj:
                case eRsHudStatus.HaveResultObj:
                case eRsHudStatus.ZeroResultObj:
                    CDVisitInfo.Get.IsShowHeartCount = true;
                    break;
            }
        }
    }
}

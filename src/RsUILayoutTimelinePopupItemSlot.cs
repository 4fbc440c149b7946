/*
 * Shows one reward or item icon in a popup list and a name tooltip on click. The ItemSlotData
 * constructor chosen sets the kind: an item or zone by ID, a luck-box goods ID, or a network
 * Reward. OnSpawnedDrawItem draws items with UIItemIcon and luck boxes and rewards with
 * LBItemIcon, except good-feeling rewards, which show an NPC icon and value on BoxGFObj instead.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUILayoutTimelinePopupItemSlot : RsUILayoutDrawItem
{
	public RsUIItemIcon UIItemIcon;
	public RsUILayoutLBResult LBItemIcon;
	public Transform AttachTooltip;
	public GameObject BoxGFObj;
	public UISprite BoxGFIcon;
	public UILabel BoxGFValue;
	
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
        public enum ITEM_DATA_TYPE
        {
            ITEM,
            LUCKBOX,
            BOX
        }

		public int					ItemID;
		public UIRect				ClippingRect;
		public Ref_IconDataType		IconDataType;
        public Reward               mReward;
        
        public ITEM_DATA_TYPE       datatype;

		public ItemSlotData()
		{
		}
		
		/// <summary>
		/// ITEM kind; IconDataType decides whether a click looks up an item or a zone.
		/// </summary>
		public ItemSlotData(int itemid, Ref_IconDataType IconType, UIRect rect)
		{
			ItemID = itemid;
			ClippingRect = rect;
			IconDataType = IconType;
            datatype = ITEM_DATA_TYPE.ITEM;
		}

		/// <summary>
		/// LUCKBOX kind; ItemID is a luck-box goods ID, resolved through DBC_LBGoods rather than
		/// item data.
		/// </summary>
		public ItemSlotData(int itemid, UIRect rect)
		{
			ItemID = itemid;
			IconDataType = Ref_IconDataType.ITEM;
			ClippingRect = rect;
            datatype = ITEM_DATA_TYPE.LUCKBOX;
		}
        
        /// <summary>
        /// BOX kind; ItemID stays 0 and all shown data come from the Reward.
        /// </summary>
        public ItemSlotData(ZenteDex.Network.Reward r, UIRect rect)
        {
            mReward = r;
            ClippingRect = rect;
            datatype = ITEM_DATA_TYPE.BOX;
        }
	}

	
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if(owner.mDrawData != null)
		{
			ItemSlotData DataSet = owner.mDrawData as ItemSlotData;
			if (DataSet != null)
			{
				// The good-feeling box is hidden first on every spawn, since the row may have
				// shown a good-feeling reward before; only that reward type turns it back on.
				RsUtil.SetActive(BoxGFObj, false);
                if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.LUCKBOX)
                {
					DBC_LBGoods LuckBoxData = DBC_LBGoods.GetData(DataSet.ItemID);
					if (LBItemIcon != null && LuckBoxData != null)
						LBItemIcon.SetLBResult(LuckBoxData, DataSet.ClippingRect, false);
                }
                else if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.ITEM)
				{
                    if(UIItemIcon != null)
					    UIItemIcon.SetItem(DataSet.ItemID, DataSet.IconDataType, DataSet.ClippingRect);
				}
                else if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.BOX)
				{
					if(DataSet.mReward.rewardType == (int)Ref_RewardType.GOODFEELING)
					{
						RsUtil.SetActive(BoxGFObj, true);
						
						RsUtil.SetLabelText(BoxGFValue, DataSet.mReward.gfValue.ToString());
						// The value label is set even when the NPC lookup fails; the icon then
						// keeps whatever sprite it had.
						DBC_NpcData npcData = DBC_NpcData.GetData(DataSet.mReward.gfNpcId);
						if(npcData != null)
						{
							RsUtil.SetSpriteName(BoxGFIcon, npcData.NpcIcon, false);
						}
					}
					else
					{
						LBItemIcon.SetGivenReward(DataSet.mReward, DataSet.ClippingRect, false);
					}
                }
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
        
        // Both icon views are cleared on despawn, whichever kind was drawn.
        if(LBItemIcon != null)
		{
			LBItemIcon.DespawnObject();
		}
        if (UIItemIcon != null)
		{
			UIItemIcon.EmptySlot();
		}
	}

	public void OnDrawItemClick()
	{
		if(OwnerDrawData != null)
		{
			ItemSlotData DataSet = OwnerDrawData as ItemSlotData;
			if (DataSet != null)
			{
                if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.LUCKBOX)
                {
					DBC_LBGoods LuckBoxData = DBC_LBGoods.GetData(DataSet.ItemID);
					if (LuckBoxData != null)
					{
						// Luck-box tooltips show the name of the item the goods entry points to,
						// anchored at AttachTooltip; item and zone tooltips anchor at the slot's
						// own transform.
						DBC_ItemData itemdata = DBC_ItemData.GetData(LuckBoxData.ItemId);
						if (itemdata != null)
						{
							RsUIMode.WindowTooltipString.ShowTooltip(itemdata.Name, transform.position, AttachTooltip);
						}
					}
                }
                else if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.ITEM)
                {
					if(DataSet.IconDataType == Ref_IconDataType.ITEM)
					{
						DBC_ItemData itemdata = DBC_ItemData.GetData(DataSet.ItemID);
						if (itemdata != null)
						{
							RsUIMode.WindowTooltipString.ShowTooltip(itemdata.Name, transform.position, transform);
						}
					}
					else if(DataSet.IconDataType == Ref_IconDataType.ZONE)
					{
						DBC_ZoneList zonedata = DBC_ZoneList.GetData(DataSet.ItemID);
						if (zonedata != null)
						{
							RsUIMode.WindowTooltipString.ShowTooltip(zonedata.Name, transform.position, transform);
						}
					}
                }
                else if(DataSet.datatype == ItemSlotData.ITEM_DATA_TYPE.BOX)
                {
					// Reward tooltips use the reward's itemId; if no item data matches, no tooltip
					// opens.
					DBC_ItemData itemdata = DBC_ItemData.GetData(DataSet.mReward.itemId);
					if (itemdata != null)
					{
						RsUIMode.WindowTooltipString.ShowTooltip(itemdata.Name, transform.position, AttachTooltip);
					}
                }
			}
		}
	}
}

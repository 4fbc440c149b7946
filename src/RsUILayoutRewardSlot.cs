/*
 * Fills one reward slot in a UI layout from an ItemSlotData. It picks a single reward type from
 * the data and sets labels and icons for that type. It then switches the item, gold and NPC groups
 * on or off to match. A separate RsObjectHandler is used to show a spawned field object for some
 * placeable items. That object is despawned whenever the slot shows another reward type or is
 * itself despawned.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


public class RsUILayoutRewardSlot : RsUILayoutDrawItem
{
	public GameObject	Group_Item;
	public UISprite		Icon_Item;
	public UILabel		Label_Item_Amount;
	public GameObject	Obejct_Gold;
	public UISprite		Icon_Gold_s;
	public UILabel		Label_Gold_Amount;
	public RsUIBaseItemSlotInfo ItemIcon;
	
	public GameObject	Group_NPC;
	public UILabel Label_GF_Amount;
	public UISprite Sprite_NPC;

	public RsObjectHandler m_ObjectHandler;
	private UIRect mRect;

	/// <summary>
	/// Draw data for one reward. Several values may be set, but SetData shows only the first that
	/// qualifies in its fixed order.
	/// </summary>
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public float gold;
		public int heart;
		public int cash;
		public UserStackItem item;
		public UserDressroomItem dressroomItem;
		public int exp;
		public int npcId;
		public int gfPoint;
		public UIRect m_rect;

		public ItemSlotData(float gold = 0, int heart = 0, int cash = 0, UserStackItem item = null, UserDressroomItem dressroomItem = null, int exp = 0, UIRect rect = null, int npcId = 0, int gfPoint = 0)
		{
			this.gold = gold;
			this.heart = heart;
			this.cash = cash;
			this.item = item;
			this.dressroomItem = dressroomItem;
			this.exp = exp;
			this.npcId = npcId;
			this.gfPoint = gfPoint;

			// m_rect stays null unless a clipping parent is passed.
			if (rect != null)
			{
				this.m_rect = rect;
			}
		}
	}


		public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
		{
				base.OnSpawnedDrawItem(owner);

				// The type must match exactly, so data of a derived type is not shown.
				if(owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
				{
						SetData(owner.mDrawData as ItemSlotData);
				}

				return eRsLayoutSpawnResult.None;
		}
		
		public void SetData(ItemSlotData data)
		{
				if (data != null )
				{
						// If no rect is supplied, mRect keeps the value set by an earlier call on
						// this reused slot.
						if(data.m_rect != null)	// parent rect가 들어 왔을 경우에만 clipping 영역에 영향을 받는 오브젝트에 영향을 줍시다.
						{
								mRect = data.m_rect;
						}
						
						Ref_RewardType reward_type = Ref_RewardType.NONE;

						// Fields are tested in a fixed order: gold, heart, cash, exp, NPC points,
						// stack item, dressroom item. Only the first match is used. For example,
						// gold 0, heart 5 and exp 100 give HEART. If all are zero or null the type
						// stays NONE, and no groups are toggled below.
						if (data.gold > 0)
						{
								reward_type = Ref_RewardType.GOLD;
								// "#,0" adds group separators, so 12345 shows as "12,345".
								Label_Gold_Amount.text = string.Format("{0:#,0}", data.gold);
						}
						else if (data.heart > 0)
						{
								reward_type = Ref_RewardType.HEART;
								Label_Gold_Amount.text = string.Format("{0:#,0}", data.heart);
						}
						else if (data.cash > 0)
						{
								reward_type = Ref_RewardType.CASH;
								Label_Gold_Amount.text = string.Format("{0:#,0}", data.cash);
						}
						else if (data.exp > 0)
						{
								reward_type = Ref_RewardType.EXP;
								Obejct_Gold.SetActive(false);
								Label_Item_Amount.gameObject.SetActive(true);
								Label_Item_Amount.text = string.Format("{0:#,0}", data.exp);
						}
						else if (data.npcId != 0 && data.gfPoint > 0)
						{
								reward_type = Ref_RewardType.GOODFEELING;
								Obejct_Gold.SetActive(false);
						}
						else if (data.item != null)
						{
								reward_type = Ref_RewardType.ITEM;
								Obejct_Gold.SetActive(false);

								ItemIcon.SetItemSlot(data.item.itemId, data.item.count, mRect);
								if(m_ObjectHandler != null)
								{
									DBC_ItemData dbcItem = DBC_ItemData.GetData(data.item.itemId);
									// Only placeable items of decoration or produce type get a
									// spawned field object. Any other item despawns the object, so
									// a reused slot does not keep the previous one.
									if(dbcItem.ItemType == Ref_ItemType.PLACEITEM
										&& (dbcItem.PlaceType == Type_ItemPlaceType.DECORATION || dbcItem.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
									{
										RsUISortingOrderSetting sort = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
										if(sort != null)
										{
											sort.m_Widget = ItemIcon.m_ItemOutlineBGSprite;
										}
										// The clipping rect is given to the handler before the
										// object is spawned in the UI.
										m_ObjectHandler.ClippingRectFirst = mRect;
										m_ObjectHandler.SpawnFieldObjectInUI(dbcItem.ItemId);
										m_ObjectHandler.ItemId_IndicatorCheck = dbcItem.ItemId;
									}
									else
									{
										m_ObjectHandler.DespawnObject();
									}
								}
						}
						else if (data.dressroomItem != null)
						{
								reward_type = Ref_RewardType.ITEM;
								Obejct_Gold.SetActive(false);

								DBC_ItemData dbcItemData = DBC_ItemData.GetData(data.dressroomItem.itemId);
								if( dbcItemData != null )
								{
										// Dressroom items are shown with a count of 1 and the
										// amount label hidden. The slot is set only if the item
										// exists in the item table.
										Label_Item_Amount.gameObject.SetActive(false);
										ItemIcon.SetItemSlot(data.dressroomItem.itemId, 1, mRect);
								}
						}
						
						// Second pass: with the reward type chosen, set which groups, icons and
						// labels are visible for it.
						if( reward_type == Ref_RewardType.GOLD || reward_type == Ref_RewardType.HEART || reward_type == Ref_RewardType.CASH )
						{
								RsUtil.SetActive( Group_Item, true );
								RsUtil.SetActive( Group_NPC, false );
								// m_ObjectHandler is optional, so it is checked for null as in the
								// item branch.
								if(m_ObjectHandler != null) m_ObjectHandler.DespawnObject();

								RsUtil.SetActive( Obejct_Gold, true );
								RsUtil.SetActive( Label_Item_Amount.gameObject, false );
								// The same reward type sets both the large item icon and the small
								// icon beside the amount.
								RsUtil.SetRewardIcon( Icon_Item, reward_type );
								RsUtil.SetRewardIcon( Icon_Gold_s, reward_type, true );
								RsUtil.SetActive( Icon_Gold_s, true );

								ItemIcon.ShowIconOnly();
						}
						else if( reward_type == Ref_RewardType.ITEM )
						{
								// The item branch above has already set the icon and spawned
								// object, so only the groups are switched here.
								RsUtil.SetActive( Group_Item, true );
								RsUtil.SetActive( Group_NPC, false );
						}
						else if( reward_type == Ref_RewardType.EXP )
						{
								RsUtil.SetActive( Group_Item, true );
								RsUtil.SetActive( Group_NPC, false );
								if(m_ObjectHandler != null) m_ObjectHandler.DespawnObject();

								RsUtil.SetActive( Obejct_Gold, false );
								RsUtil.SetActive( Label_Item_Amount.gameObject, true );
								RsUtil.SetRewardIcon( Icon_Item, reward_type );
								RsUtil.SetActive( Icon_Gold_s, false );
								ItemIcon.ShowIconOnly();
						}
						else if( reward_type == Ref_RewardType.GOODFEELING )
						{
								RsUtil.SetActive(Group_Item, false);
								RsUtil.SetActive(Group_NPC, true);

								if(m_ObjectHandler != null) m_ObjectHandler.DespawnObject();

								if (Label_GF_Amount != null)
								{
										RsUtil.SetLabelText(Label_GF_Amount, "+" + data.gfPoint);
								}

								// The NPC portrait is set only when the id is found in the NPC
								// table. Otherwise the sprite keeps its earlier image.
								DBC_NpcData npc = DBC_NpcData.GetData(data.npcId);
								if( npc != null )
								{
									RsUIAtlasManager.Get.SetSpriteInfo( Sprite_NPC, npc.AtlasType, npc.NpcIcon );
								}
						}
				}
		}
		
		/// <summary>
		/// Despawns any field object this slot spawned when the slot returns to the layout pool.
		/// </summary>
		public override void OnDespawnedDrawItem()
		{
				base.OnDespawnedDrawItem();

				if(m_ObjectHandler != null)
				{
					m_ObjectHandler.DespawnObject();
				}
		}
}

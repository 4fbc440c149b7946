/*
 * Draws one item in an item search result list and handles clicks on it. On spawn it picks a
 * clipping rect and sets the item icon and any spawned sprite object. It labels the item with the
 * supplied name or the table name. A click either opens item info or, in request-select mode,
 * opens the request window if the player is under the item's possession limit. If not, it shows
 * the limit in a message box. The spawned object is despawned when the slot is despawned.
 */
using UnityEngine;


using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutSearchItemSlot : RsUILayoutDrawItem
{
		/// <summary>
		/// Draw data for one search result. Both constructors look up the item table entry from the
		/// id.
		/// </summary>
		public class ItemData : RsUILayoutItem.DrawData
		{
				public int ItemId;
				public string ItemName;
				public UIRect mRect;
				public DBC_ItemData dbcItemData;
				public eSearchUIType SearchUIType;

				public enum eSearchUIType
				{
						None,
						RequestSelect,
						Max,
				}
				
				/// <summary>
				/// Used for the plain info mode. An explicit clipping rect and display name can be
				/// passed.
				/// </summary>
				public ItemData(int ItemId, string name, UIRect rect)
				{
						this.ItemId = ItemId;
						this.ItemName = name;
						mRect = rect;
						dbcItemData = DBC_ItemData.GetData(ItemId);
						SearchUIType = eSearchUIType.None;
				}

				/// <summary>
				/// Leaves ItemName and mRect null. On spawn the label then falls back to the table
				/// name, and the clipping rect comes from the layout's parent.
				/// </summary>
				public ItemData(int ItemId, eSearchUIType SearchUIType)
				{
						this.ItemId = ItemId;
						dbcItemData = DBC_ItemData.GetData(ItemId);
						this.SearchUIType = SearchUIType;
				}
		}
		
		public RsObjectHandler m_ObjectHandler;
		public RsUIBaseItemSlotInfo m_BaseItemInfo;

		public UILabel Label_Name;

		private int mItemId;

		private UIRect ParentRect;

		public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
		{
				base.OnSpawnedDrawItem(owner);

				if (owner.mDrawData != null)
				{
						ItemData slot = owner.mDrawData as ItemData;

						if (slot != null)
						{		
								if(slot.mRect != null)
								{
										ParentRect = slot.mRect;
								}
								else
								{
										// Without an explicit rect, clipping follows the UIRect on
										// the parent of the owning layout's transform.
										ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
								}

								// Kept for the info window opened on click.
								this.mItemId = slot.ItemId;		

								if(m_BaseItemInfo != null)
								{
										m_BaseItemInfo.SetItemSlot(slot.ItemId, 1);
								}

								// m_BaseItemInfo is checked here too, since the earlier null
								// check may have skipped it.
								if(m_ObjectHandler != null && m_BaseItemInfo != null && m_BaseItemInfo.m_ItemIconSprite != null)
								{		
										// Refreshes the icon sprite's anchors before it is handed
										// to SetTk2dSprite along with the clipping rect.
										m_BaseItemInfo.m_ItemIconSprite.UpdateAnchors();
										m_ObjectHandler.ClippingRectFirst = ParentRect;
										bool bSetTexture;
										RsUtil.SetTk2dSprite(m_ObjectHandler, slot.dbcItemData, m_BaseItemInfo.m_ItemIconSprite, out bSetTexture);
								}

								if(Label_Name != null)
								{
										// A supplied name wins over the table name. If neither
										// exists, the label keeps its previous text.
										if(false == string.IsNullOrEmpty(slot.ItemName))
										{
												RsUtil.SetLabelText(Label_Name, slot.ItemName);
										}
										else if(slot.dbcItemData != null)
										{
												RsUtil.SetLabelText(Label_Name, slot.dbcItemData.Name);
										}
								}
						}
				}
				this.EventExecuteUpdateInfo();
								
				return eRsLayoutSpawnResult.None;
		}
		
		/// <summary>
		/// Despawns any object spawned for the icon when the slot goes back to the pool.
		/// </summary>
		public override void OnDespawnedDrawItem()
		{
				base.OnDespawnedDrawItem();
				
				if(m_ObjectHandler != null)
				{
						m_ObjectHandler.DespawnObject();
				}
		}
		
		public void OnDrawItemClick()
		{
				if(OwnerDrawData != null)
				{
						ItemData slot = OwnerDrawData as ItemData;
						if (slot != null)
						{
							// None opens the item info window, RequestSelect goes to the request
							// flow, and any other value does nothing.
							switch(slot.SearchUIType)
							{
								case ItemData.eSearchUIType.None:
								{
									RsUIMode.WindowItemInfo.SetShowItemInfo(mItemId, eItemState.IsGetItem, false);
								}break;

								case ItemData.eSearchUIType.RequestSelect:
								{
									OnClickRequestSelect();
								}break;
							}
						}
				}
		}

		public void OnClickRequestSelect()
		{
				if(OwnerDrawData != null)
				{
						ItemData data = OwnerDrawData as ItemData;
						if(data != null)
						{
								if(data.dbcItemData != null)
								{
										// Under the possession limit the request window opens.
										// Otherwise the player sees the limit for their level.
										if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(data.dbcItemData.ItemId) == true)
										{
												RsUIMode.WindowRequestReady.ShowRequestReadyWindow(data.dbcItemData);
										}
										else
										{
												DBC_ItemData itemData = DBC_ItemData.GetData(data.dbcItemData.ItemId);
												if( itemData == null)	return;

												// The limit is chosen from the item's level and
												// count arrays by the player data and passed to the
												// failure message.
												int maxCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray);
												RsString.MsgBox(Ref_MessageBox.Request_Failed_Possession_Limit, null, maxCount);
										}
								}
						}
				}
		}

}

/*
 * Draws one purchasable room entry in a room shop list and handles its buy button. UpdateSlotInfo
 * caches the shop goods and their field table entry. It then shows the owned count against the
 * limit and the price of the next copy. The buy button appears only when the room's zone is open
 * and the limit is not reached. Otherwise it shows the lock button and, if copies can still be
 * bought, the opening conditions. Buying checks the limit, the zone and the payment, then asks for
 * confirmation and sends the room buy request from the callback.
 */
using UnityEngine;


using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutRoomBuy : RsUILayoutDrawItem
{
		/// <summary>
		/// Draw data carrying the shop goods entry for this slot.
		/// </summary>
		public class ItemSlotData : RsUILayoutItem.DrawData
		{
				public DBC_ShopGoods m_data;

				public ItemSlotData(DBC_ShopGoods data)
				{
						this.m_data = data;
				}
		}
		public GameObject goButtonBuy;
		public GameObject goButtonLock;

		public GameObject RoomIconRoot;
		public GameObject RoomIconLocationRoot;
		public GameObject DescRoot;
		public GameObject BuyConditionRoot;

		public UISprite m_RoomIcon;
		public UISprite m_RoomLocationIcon;
		public UISprite m_RoomLocationBg;
		public UISprite m_PriceIcon;
		public UILabel m_PriceLabel;
		public UILabel m_NameLabel;
		public UILabel m_DescLabel;
		public UILabel m_HavCountLabel;
		public UILabel m_BuyCondition;
		public UILabel m_MaxDecoLabel;

		public RsUITweenTransform m_tweener;

		public Type_AtlasType RoomAllIconAtlas = Type_AtlasType.ROOM;
		public string RoomAllIconName = "icon_room_all";

		/// <summary>
		/// The current goods entry and the field entry for its ItemId. UpdateSlotInfo sets both,
		/// and the buy handlers read them.
		/// </summary>
		private DBC_ShopGoods m_data = null;

		private DBC_FieldList m_dbcField = null;
		
		public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
		{
				base.OnSpawnedDrawItem(owner);

				if (owner.mDrawData != null)
				{
						ItemSlotData slot = owner.mDrawData as ItemSlotData;
						if (slot != null)
						{
								this.UpdateSlotInfo(slot.m_data);
						}
				}
				// Runs even when the draw data is missing or of another type.
				this.EventExecuteUpdateInfo();
				
				return eRsLayoutSpawnResult.None;
		}
		
		/// <summary>
		/// Redraws from the stored goods, for example after the owned count has changed.
		/// </summary>
		public void RefreshBuyInfo()
		{
				this.UpdateSlotInfo(this.m_data);
		}
		public void UpdateSlotInfo(DBC_ShopGoods data)
		{
				bool		bOpendRoomZone = true;
				// Null clears both cached entries and returns early, without the update event.
				if (data == null)
				{
						this.m_data = null;
						this.m_dbcField = null;
						return;
				}
				
				this.m_data = data;
				// The field entry is looked up again only when the goods' ItemId differs from the
				// cached field's id.
				if ((this.m_dbcField == null) || (this.m_dbcField.FieldId != this.m_data.ItemId))
				{
						this.m_dbcField = DBC_FieldList.GetData(this.m_data.ItemId);
				}
				
				if ((this.m_data != null) && (this.m_dbcField != null))
				{
						int nHaveFieldCount = RsGlobalUserMgr.Get.MyData.Home.GetFieldHavCount(this.m_dbcField.FieldId);
						int nMaxFieldCount = this.m_dbcField.LimitCnt;
						RsUtil.SetLabelText(this.m_NameLabel, this.m_dbcField.Name);
						RsUtil.SetLabelText(this.m_DescLabel, this.m_dbcField.Desc);
						RsUtil.SetLabelText(this.m_HavCountLabel, string.Format("{0}/{1}", nHaveFieldCount, nMaxFieldCount));
						// Shows the first entry of the per-level maximum decoration points.
						RsUtil.SetLabelText(this.m_MaxDecoLabel, this.m_dbcField.MaxDecoPointEachLevelListArray[0].ToString("n0"));

						bOpendRoomZone = RsUtil.IsOpenRoomFieldZone(this.m_dbcField.FieldId);
						// The price arrays are indexed by the number already owned. Owning 2 of a
						// limit of 3 shows the third price (index 2). This guard keeps the index
						// below the limit.
						if (nHaveFieldCount < nMaxFieldCount)
						{
								RsUtil.SetSpriteName(this.m_PriceIcon, RsUtil.GetPriceIconName(this.m_dbcField.BuyPriceTypeListArray[nHaveFieldCount]));
								RsUtil.SetLabelText(this.m_PriceLabel, this.m_dbcField.BuyPriceValueListArray[nHaveFieldCount].ToString("n0"));
						}
						else
						{
								// At the limit the slot shows the lock button, even when the zone
								// is open.
								bOpendRoomZone = false;
						}

						RsUtil.SetActive(this.goButtonBuy, (bOpendRoomZone == true));
						RsUtil.SetActive(this.goButtonLock, (bOpendRoomZone == false));
						
						RsUtil.SetActive(this.RoomIconRoot, (RsUIWindowRoomList.ON_LocationView == false));
						RsUtil.SetActive(this.RoomIconLocationRoot, (RsUIWindowRoomList.ON_LocationView == true));
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomLocationIcon, this.m_dbcField.FieldAtlasType, this.m_dbcField.FieldIcon + "_a");
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomLocationBg, RoomAllIconAtlas, RoomAllIconName);
						RsUIAtlasManager.Get.SetSpriteInfo(m_RoomIcon, this.m_dbcField.FieldAtlasType, this.m_dbcField.FieldIcon);
						
						// The conditions appear only when the zone is closed and copies can still
						// be bought. At the limit the description is shown instead.
						if ((bOpendRoomZone == false) && (nHaveFieldCount < nMaxFieldCount))
						{
								RsUtil.SetActive(this.BuyConditionRoot, true);
								RsUtil.SetActive(this.DescRoot, false);
								string strCondition = string.Empty;
								// Descriptions of each opening condition found in the open table
								// are joined with newlines. Ids that are not found are skipped.
								foreach (int OpenTypeID in this.m_dbcField.OpenTypeArray)
								{
										DBC_OpenData openData = DBC_OpenData.GetData(OpenTypeID);
										if (openData != null)
										{
												if(string.IsNullOrEmpty(strCondition) == false)
												{
														strCondition += "\n";
												}
												strCondition += openData.Desc;
										}
								}
								RsUtil.SetLabelText(this.m_BuyCondition, strCondition);
						}
						else
						{
								RsUtil.SetActive(this.BuyConditionRoot, false);
								RsUtil.SetActive(this.DescRoot, true);
						}
				}
				this.EventExecuteUpdateInfo();
		}
		
		public void ResetTweenerToBeginning()
		{
				if (null != this.m_tweener)
				{
						this.m_tweener.ResetToBeginning();
						this.m_tweener.enabled = true;
				}
		}
		
		public void StopTweener()
		{
				if (null != this.m_tweener)
				{
						this.m_tweener.ResetToBeginning();
						this.m_tweener.enabled = false;
				}
		}
		
		public void OnClick_Buy()
		{
				int nMaxFieldCount = 0;
				int nHaveFieldCount = 0;
				// Does nothing until UpdateSlotInfo has set both cached entries.
				if ((this.m_data == null) || (this.m_dbcField == null))
				{
						return;
				}
				
				nHaveFieldCount = RsGlobalUserMgr.Get.MyData.Home.GetFieldHavCount(this.m_dbcField.FieldId);
				nMaxFieldCount = this.m_dbcField.LimitCnt;
				// The limit and the zone are checked again at click time, each with its own
				// message, rather than relying on the button's state.
				if (nHaveFieldCount >= nMaxFieldCount)
				{
						RsString.MsgBox(Ref_MessageBox.BuyRoom_NomoreBuyError);
						return;
				}
				

				if (RsUtil.IsOpenRoomFieldZone(this.m_dbcField.FieldId) == false)
				{
						RsString.MsgBox(Ref_MessageBox.BuyRoom_DontBuyError);
						return;
				}
				
				// The price uses the same owned-count index as the displayed price.
				Ref_PriceType buyPriceType = this.m_dbcField.BuyPriceTypeListArray[nHaveFieldCount];
				int nBuyPrice = this.m_dbcField.BuyPriceValueListArray[nHaveFieldCount];
				// If PaymentPrice reports false, a not-enough message for that price type is shown
				// and no confirmation appears.
				if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(buyPriceType, nBuyPrice) == false)
				{
						RsUtil.ShowNotEnoughValueMsgBox(buyPriceType);
						return;
				}
				
				DBC_PriceType priceType = DBC_PriceType.GetData((int)buyPriceType);
				// Shows the formatted price and the price type name. The request is sent only from
				// the callback.
				RsString.MsgBox(Ref_MessageBox.BuyRoom_BuyConfirm, OnResRoomBuy, nBuyPrice.ToString("n0"), priceType.Name);
		}
		
		private void OnResRoomBuy(RsUIMessageBox msgbox, Type_MessageBoxResult res)
		{
				// The slot may have been cleared while the message box was open.
				if ((this.m_data == null) || (this.m_dbcField == null))
				{
						return;
				}
				
				// Only the _1 result sends the request. Any other result dismisses the box without
				// buying.
				if (res == Type_MessageBoxResult._1)
				{
						RsTask.Get.Request(RsRequest._Room_Buy(this.m_data, this.m_dbcField));
				}
		}
}

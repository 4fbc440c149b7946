/*
 * Tracks one achievement's progress as a counter and a completion flag, checked against the table
 * row looked up by AchieveId. UpdateStepInfo receives an event key and amount along with the
 * user's state. Depending on the row's step type, it adds to the counter, recomputes the counter
 * from the user's current state, or sets completion directly. The constructor runs one update for
 * state-based types, so existing progress counts at once.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBAchieveStepInfo : RsDBVersion ,ICloneable
	{
		public int AchieveId;
		public int ProgressValue = 0;
		public bool IsComplete = false;

		/// <summary>
		/// Cached table row; dbcAchieveData re-fetches it when it is null or its AchieveId no
		/// longer matches.
		/// </summary>
		protected DBC_AchieveInfoTable mDbcAchieveData;

		public RsDBAchieveStepInfo()
		{
		}

		public RsDBAchieveStepInfo(int id, RsDBUser dbUser)
		{
			AchieveId = id;
			ProgressValue = 0;
			IsComplete = false;
			// State-based types are evaluated at creation with key 0, which always passes the key
			// filter in UpdateStepInfo.
			switch (dbcAchieveData.StepType)
			{
				case Ref_StepType.LEVELUP:
				case Ref_StepType.DECOPOINT:
				case Ref_StepType.EXPAND_ZONE:
				case Ref_StepType.EXPAND_INVENTORY:
				case Ref_StepType.EXPAND_DRESSROOM:
				case Ref_StepType.PUT_ITEM:
				case Ref_StepType.HAVE_ITEM:
				case Ref_StepType.FINISH_QUEST:
					UpdateStepInfo(0,0, dbUser );
					break;
			}
		}

		public DBC_AchieveInfoTable dbcAchieveData
		{
			get
			{
				if (mDbcAchieveData == null || this.mDbcAchieveData.AchieveId != this.AchieveId)
				{
					this.mDbcAchieveData = DBC_AchieveInfoTable.GetData(this.AchieveId);
				}
				return this.mDbcAchieveData;
			}
		}

		public object Clone()
		{
			RsDBAchieveStepInfo db = (RsDBAchieveStepInfo) this.MemberwiseClone();
			return db;
		}

		/// <summary>
		/// 상태변경
		/// </summary>
		/// <param name="key">ItemID</param>
		/// <param name="Value">1</param>
		/// <returns>업데이트됨</returns>
		public bool UpdateStepInfo(int key, int Value, RsDBUser dbUser  )
		{
			// A nonzero Value1 targets one item or type. For example, with Value1 500, key 501
			// returns false, while key 0 or key 500 passes.
			if (dbcAchieveData.Value1 != 0 && key != 0 && dbcAchieveData.Value1 != key) return false;

			int prevValue = ProgressValue;
			// Value2 is the target count, except for the two expansion types below, which use the
			// expansion row's MaxCnt.
			int CompleteValue = dbcAchieveData.Value2;
		
			switch (dbcAchieveData.StepType)
			{
				case Ref_StepType.BUY_NPC_ITEM:
				case Ref_StepType.CHANGE_CHAR:
				case Ref_StepType.REQUEST_FINISH:
				case Ref_StepType.REQUEST_FINISH_FRIEND:
				case Ref_StepType.REQUEST_ASK:
					ProgressValue += 1;
					break;
				case Ref_StepType.MOVE_ITEM:
				case Ref_StepType.STORE_ITEM:
				case Ref_StepType.GET_ITEM_FROM_FARMING:
				case Ref_StepType.GET_ITEM_FROM_CRAFTING:
				case Ref_StepType.SELL_ITEM:
				case Ref_StepType.USE_ITEM:
				case Ref_StepType.WARE_ITEM:
				case Ref_StepType.BUY_ITEM:
				case Ref_StepType.REQUEST_FINISH_NPC:
				case Ref_StepType.REQUEST_ASK_ITEM:
				case Ref_StepType.GET_ITEM_FROM_LIST:
				case Ref_StepType.START_FARMING:
				case Ref_StepType.CRAFTING_COUNT:
				case Ref_StepType.UPGRADE_COUNT:
					ProgressValue += Value;
					break;
				case Ref_StepType.PUT_ITEM:
					// This recomputes progress from the user's current count of item Value1, so
					// progress can also decrease.
					ProgressValue = dbUser.Home.GetFieldItemCount(dbcAchieveData.Value1);
					break;
				case Ref_StepType.HAVE_ITEM:
					ProgressValue = dbUser.Inventory.GetItemCount(dbcAchieveData.Value1, dbUser);
					break;
				case Ref_StepType.EXPAND_ZONE:
					// Zone and quest types set IsComplete directly, and the check after the switch
					// then returns true.
					IsComplete = dbUser.Home.IsCheckZoneOpen( dbcAchieveData.Value1 );
					break;
				case Ref_StepType.FINISH_QUEST:
					IsComplete = true;
					break;
				case Ref_StepType.LEVELUP:
					ProgressValue = dbUser.LevelInfo.UserLevel ;
					break;
				case Ref_StepType.DECOPOINT:
					ProgressValue = dbUser.Profile.DecoPoint ;
					break;
				case Ref_StepType.EXPAND_INVENTORY:
					ProgressValue = dbUser.Inventory.InventorySlotCount;
					CompleteValue = DBC_InventoryExpandData.GetData(dbcAchieveData.Value1).MaxCnt ;
					break;
				case Ref_StepType.EXPAND_DRESSROOM:
					ProgressValue = dbUser.Inventory.DressRoomSlotCount ;
					CompleteValue = DBC_DressroomExpandData.GetData(dbcAchieveData.Value1).MaxCnt;
					break;
				case Ref_StepType.UPGRADE_ITEM:
					// The branch runs only when the key item shares the target's group. It
					// completes if field or inventory holds any id GetGroupItemID returns for that
					// group and grade.
					if (DBC_ItemData.GetData(dbcAchieveData.Value1).ItemGroupId == DBC_ItemData.GetData(key).ItemGroupId)
					{
						DBC_ItemData data = DBC_ItemData.GetData(dbcAchieveData.Value1);
						System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
						list = dbUser.Inventory.GetGroupItemID(data.ItemGroupId, data.Grade);
						int itemCountll = 0;
						for (int i = 0; i < list.Count; ++i)
						{
							itemCountll += dbUser.Home.GetFieldItemCount(list[i]);
							itemCountll += dbUser.Inventory.GetItemCount(list[i], dbUser);
						}
						IsComplete = itemCountll > 0;
					}
					break;
				case Ref_StepType.FARMINGTYPE_COUNT:
				case Ref_StepType.CRAFTINGTYPE_COUNT:
					// With Value1 3, key 3 adds Value and key 0 adds nothing.
					if (key == dbcAchieveData.Value1) ProgressValue += Value;
					break;
			}

			// Example with Value2 10: progress from 8 to 10 sets IsComplete and returns true,
			// while 8 to 8 returns false.
			if (IsComplete) return true;

			if (prevValue != ProgressValue)
			{
				if( ProgressValue >= CompleteValue )
					IsComplete = true;
				return true;
			}
			return false;
		}

	}

}

/*
 * Represents one daily mission step. It is filled from a server step record and enriched from the
 * daily mission table, the step type table and the table matching the step's first value type,
 * which supplies the icon. For item give or hold steps that are still locked, progress is
 * recounted from the local inventory, and this may open the mission.
 */
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	public class CDDailyMission : CDTimer
	{
		public int missionId;
		public DailyMissionState CurrentState;
		public int reqLevel;
		public int stepType;
		public int progressId;
		public float progressValue;
		public float targetValue;
		public int mission_icon_itemId;
		public string mission_Title;
		public string mission_Desc;
		public List<Reward> givenRewards = new List<Reward>();
		public long missionTime;
		public Type_ShortcutType shortCutType;
		public int boardId;
		public int StepTypeIconType;
		public string StepTypeIcon;
		public string IconName;
		public Type_AtlasType mAtlasType = Type_AtlasType.ICONATLAS;
		public Type_QuestStepValue1Type StepValue1Type;
		public int ItemData_ItemId = 0;

		/// <summary>
		/// Server fields are copied first. The table lookups that follow run only when the mission
		/// ID has a row; otherwise title, rewards and icon stay unset.
		/// </summary>
		public void SetByDB(ZenteDex.Network.UserDailyMissionStep data)
		{
			missionId = data.missionId;
			missionTime = data.missionTime;
			stepType = data.stepType;
			CurrentState = (DailyMissionState)data.state;
			progressValue = data.val;
			boardId = data.boardId;
			DBC_DailyMissionInfoTable dbData = DBC_DailyMissionInfoTable.GetData(missionId, false);
			if (dbData != null)
			{
				reqLevel = dbData.ReqLevel;
				mission_Title = dbData.StepDesc;
				// An empty mission description falls back to the step description.
				mission_Desc = dbData.MissionDesc.Equals(string.Empty) ? dbData.StepDesc : dbData.MissionDesc;
				mission_icon_itemId = dbData.Value1;
				targetValue = dbData.Value2;
				// Appends three rewards, one per table reward slot, whether or not each slot is
				// used.
				givenRewards.Add(GetReward((int)dbData.RewType1, dbData.RewStatusValue1, dbData.RewItemId1, dbData.RewItemCnt1));
				givenRewards.Add(GetReward((int)dbData.RewType2, dbData.RewStatusValue2, dbData.RewItemId2, dbData.RewItemCnt2));
				givenRewards.Add(GetReward((int)dbData.RewType3, dbData.RewStatusValue3, dbData.RewItemId3, dbData.RewItemCnt3));

				DBC_StepType stepDBData = DBC_StepType.GetData((int)dbData.StepType);
				if (stepDBData != null)
				{
					shortCutType = stepDBData.ShortcutType;
					StepTypeIcon = stepDBData.StepTypeIcon;
					StepTypeIconType = stepDBData.StepTypeIconType;

					StepValue1Type = (Type_QuestStepValue1Type)stepDBData.StepValue1Type;
					// The icon source depends on what the step's first value refers to, and
					// unknown kinds get the placeholder icon.
					switch (StepValue1Type)
					{
						default:
							IconName = "dummy_item_icon";
							break;
						case Type_QuestStepValue1Type.FARMID:
							DBC_FarmData farmData = DBC_FarmData.GetData(mission_icon_itemId, false);
							IconName = RsUIAtlasManager.Get.GetSpriteName(Type_AtlasType.ICONATLAS, farmData.IconId, "dummy_item_icon");
							break;
						case Type_QuestStepValue1Type.ZONEID:
							DBC_ZoneList zoneInfoData = DBC_ZoneList.GetData(mission_icon_itemId);
							IconName = zoneInfoData.IconId;
							break;
						case Type_QuestStepValue1Type.NPCID:
							DBC_NpcData NpcData = DBC_NpcData.GetData(mission_icon_itemId);
							IconName = NpcData.NpcIcon;
							break;
						// No icon name is set for items; only placeable furniture or produce items
						// record their item ID.
						case Type_QuestStepValue1Type.ITEMID:
							DBC_ItemData itemData = DBC_ItemData.GetData(mission_icon_itemId, false);
							if (itemData != null)
							{
								if (itemData.ItemType == Ref_ItemType.PLACEITEM)
								{
									if (itemData.PlaceType == Type_ItemPlaceType.FUNITURETYPE || itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
									{
										ItemData_ItemId = itemData.ItemId;
									}
								}
							}
							break;
					}
				}
				
				
				if (dbData.StepType == Ref_StepType.GIVE_ITEM || dbData.StepType == Ref_StepType.HAVE_ITEM)
				{
					if (CurrentState == DailyMissionState.LOCKED)
					{
						// Recounts from the inventory. An equipped unique item does not count, so
						// 1 becomes 0 and 3 becomes 2.
						int itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(dbData.Value1);
						
						DBC_ItemData item = DBC_ItemData.GetData(dbData.Value1, false);
						if (item != null && item.IsUnique == true)
						{
							bool isEquipItem = RsGlobalUserMgr.Get.MyData.Char.IsEquipItemId(dbData.Value1);
							if (isEquipItem == true)
							{
								if (itemCount == 1)
								{
									itemCount = 0;
								}
								else if (itemCount > 1)
								{
									itemCount -= 1;
								}
							}
						}
						
						// Progress is capped at the target, and the state is recomputed only when
						// progress changed; for example, a target of 5 with 7 held gives progress
						// 5 and OPEN.
						if (itemCount >= dbData.Value2)
						{
							itemCount = dbData.Value2;
						}
						
						if (progressValue != itemCount)
						{
							progressValue = itemCount;
							CurrentState = (progressValue >= dbData.Value2) ? DailyMissionState.OPEN : DailyMissionState.LOCKED;
						}
					}
					else if (CurrentState == DailyMissionState.REWARDED)
					{
						// Rewarded steps are shown as fully done.
						progressValue = targetValue;
					}
				}
			}
		}

		/// <summary>
		/// Item rewards carry an item ID and a count; every other reward type carries only its
		/// status value.
		/// </summary>
		private Reward GetReward(int type, int statusValue, int itemId, int itemCnt)
		{
			Reward reward = new Reward();
			reward.rewardType = type;
			if (type == (int)Ref_RewardType.ITEM)
			{
				reward.itemId = itemId;
				reward.itemCnt = itemCnt;
			}
			else
			{
				reward.statusValue = statusValue;
			}

			return reward;
		}
	}
}

/*
 * Tracks a user's active perfume buffs, one RsDBPerfumeSlot per buff item group, keyed by that
 * group id. UsePerfume fills a group's slot from item data, replacing any perfume already in that
 * group and optionally dropping another one first. RemovePerfume and TryGetGroupId find a slot by
 * item id through a linear scan. GetBuffValues and GetBuffValue read buff numbers from each slot's
 * item data. Expiry takes two steps: UpdateUserInfo with the PerfumeTime flag marks timed slots
 * whose time has run out, and ExpiredPerfume then removes the marked slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBPerfume : RsDBVersion, ICloneable
	{
		#region member
		public Dictionary<int, RsDBPerfumeSlot> Slots = new Dictionary<int, RsDBPerfumeSlot>();
		#endregion member


		public RsDBPerfume()
		{
		}


		#region interface ICloneable
		public object Clone()
		{
			RsDBPerfume clone = (RsDBPerfume)this.MemberwiseClone();
			// Without this, the clone and the original would share one Slots dictionary after
			// MemberwiseClone.
			clone.Slots = RsNetFunction.DeepCopyDictionary<int, RsDBPerfumeSlot>(this.Slots);

			return clone;
		}
		#endregion interface ICloneable
		

		/// <summary>
		/// Keys are group ids, so a lookup by item id scans every slot and returns the group of the
		/// first match; it returns false with groupId 0 when none matches.
		/// </summary>
		bool TryGetGroupId(int itemId, out int groupId)
		{
			bool success = false;

			groupId = 0;
			foreach (KeyValuePair<int, RsDBPerfumeSlot> entry in Slots)
			{
				RsDBPerfumeSlot dbSlot = entry.Value;
				{
					if (dbSlot != null)
					{
						if (dbSlot.ItemId == itemId)
						{
							groupId = dbSlot.GroupId;
							success = true;
							break;
						} // if
					} // if
				}
			} // foreach


			return success;
		}

		public List<int> GetBuffValues(Ref_BuffDesc buffDesc)
		{
			List<int> valueList = new List<int>();

			foreach (KeyValuePair<int, RsDBPerfumeSlot> entry in Slots)
			{
				RsDBPerfumeSlot dbSlot = entry.Value;
				if (dbSlot != null)
				{
					DBC_ItemData dbcItemData = DBC_ItemData.GetData(dbSlot.ItemId);
					{
						Dictionary<Ref_BuffDesc, List<int>> buffValues = RsUtil.GetItemBuffValues(dbcItemData);
						{
							if (buffValues.ContainsKey(buffDesc) == true)
							{
								// A slot's item may supply several values for one buff, and all of
								// them are appended.
								valueList.AddRange(buffValues[buffDesc]);
							} // if
						}
					}
				} // if
			} // foreach


			return valueList;
		}

		public int GetBuffValue(Ref_BuffDesc buffDesc)
		{
			int value = 0;

			// Sums every value: two slots giving 5 and 10 yield 15, and no matching buff yields 0.
			List<int> valueList = GetBuffValues(buffDesc);
			for (int i = 0; i < valueList.Count; i++)
			{
				value += valueList[i];
			} // for


			return value;
		}

		private enum eResult : int { Success, NotItem, AlredySameGroup, UnDefinedError }
		public RES_USE_PERFUME.eResult UsePerfume(int itemId, int removeItemId = 0)
		{
			// 삭제할 향수가 있다면...
			{
				int removeGroupId = 0;
				// With the default removeItemId of 0, this matches only a slot whose ItemId is 0.
				// The removal stays in effect even if the new item then fails the lookup below.
				if (TryGetGroupId(removeItemId, out removeGroupId) == true)
				{
					if (Slots.ContainsKey(removeGroupId) == true)
						Slots.Remove(removeGroupId);
				} // if
			}

			DBC_ItemData itemData = DBC_ItemData.GetData(itemId);
			if (itemData == null)
				return RES_USE_PERFUME.eResult.NotPerfumeItem;

			// Each group holds one slot, so a perfume from the same group is replaced rather than
			// stacked.
			if (Slots.ContainsKey(itemData.BuffItemGroupId) == true)
				Slots.Remove(itemData.BuffItemGroupId);
			
			RsDBPerfumeSlot slot = new RsDBPerfumeSlot();
			slot.SetInfo(itemData);
			Slots.Add(itemData.BuffItemGroupId, slot);

			return RES_USE_PERFUME.eResult.Success;
		}


		public RES_REMOVE_PERFUME.eResult RemovePerfume(int itemId)
		{
			int groupId = 0;
			if (TryGetGroupId(itemId, out groupId) == true && Slots.ContainsKey(groupId) == true)
			{
				Slots.Remove(groupId);
				return RES_REMOVE_PERFUME.eResult.Success;
			} // if


			return RES_REMOVE_PERFUME.eResult.UnDefinedError;
		}

		public RES_EXPIRED_PERFUME.eResult ExpiredPerfume()
		{
			List<int> removeIndex = new List<int>();

			foreach (KeyValuePair<int, RsDBPerfumeSlot> entry in Slots)
			{
				RsDBPerfumeSlot dbSlot = entry.Value;
				if (dbSlot != null)
				{
					// Unlimited slots are never removed here, and timed slots are removed only
					// after UpdateUserInfo has set IsExpired, so the two calls must run in that
					// order for expiry to take effect.
					if (dbSlot.IsUnlimited == false && dbSlot.IsExpired == true)
						removeIndex.Add(dbSlot.GroupId);
				}
			}

			// Keys are collected first because removing from Slots while enumerating it would
			// throw; GroupId equals the slot's key as set by SetInfo and UsePerfume.
			for (int i = 0; i < removeIndex.Count; i++)
			{
				int groupId = removeIndex[i];
				Slots.Remove(groupId);
			}

			return RES_EXPIRED_PERFUME.eResult.Success;
		}


		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			bool changed = false;



			// Visits every slot and returns true if at least one changed.
			foreach (KeyValuePair<int, RsDBPerfumeSlot> entry in Slots)
			{
				RsDBPerfumeSlot dbSlot = entry.Value;
				if (dbSlot != null)
				{
					if (dbSlot.UpdateUserInfo(updateKind, dbUser) == true)
					{
						changed = true;
					}
				} // if
			} // foreach


			return changed;
		}
	} // class RsDBPerfume


	[Version(1)]
	public class RsDBPerfumeSlot : RsDBVersion, ICloneable
	{
		#region member
		public int ItemId;
		public int GroupId;
		public int BuffTime;

		public DateTime StartTime;
		public DateTime EndTime;

		public bool IsExpired;
		#endregion member


		public RsDBPerfumeSlot()
		{ }

		public float RemainSeconds
		{
			get
			{
				// Clamped at zero, so a slot whose EndTime has passed reports 0 instead of a
				// negative value.
				return Mathf.Max(0, (float)(this.EndTime - RsTimeSystem.UtcNow).TotalSeconds);
			}
		}
		public bool IsUnlimited
		{
			get
			{
				// A BuffTime of 0 counts as timed, not unlimited.
				return (this.BuffTime < 0);
			}
		}

		#region interface ICloneable
		public object Clone()
		{
			return MemberwiseClone();
		}
		#endregion interface ICloneable


		public void SetInfo(DBC_ItemData dbcItemData)
		{
			this.ItemId = dbcItemData.ItemId;
			this.GroupId = dbcItemData.BuffItemGroupId;
			this.BuffTime = dbcItemData.BuffTime;

			if (this.IsUnlimited == true)
			{
				// Unlimited slots get no real start or end time, and UpdateUserInfo skips them
				// before reading RemainSeconds.
				this.StartTime = RsTimeSystem.MinValue;
				this.EndTime = RsTimeSystem.MinValue;
			} // if
			else
			{
				this.StartTime = RsTimeSystem.UtcNow;
				// BuffTime is in seconds: 600 gives an EndTime ten minutes after now.
				this.EndTime = RsTimeSystem.UtcNow + new System.TimeSpan(0, 0, this.BuffTime);
			} // else

			this.IsExpired = false;
		}

		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			bool changed = false;


			// 제한시간이 있는....
			if ((updateKind & eRsDBUpdate.PerfumeTime) == eRsDBUpdate.PerfumeTime && this.IsUnlimited == false && this.IsExpired == false)
			{
				// 시간이 끝났다면...
				if (this.RemainSeconds <= 0)
				{
					// Set only once: later calls skip already-expired slots, so changed is true
					// only on the call that makes the transition.
					this.IsExpired = true;
					changed = true;
				} // if
			} // if


			return changed;
		}
	} // class RsDBPerfumeSlot

}

/*
 * Tracks per-NPC experience in a dictionary and converts experience into a level through a lookup
 * table loaded from game data on first use. Only NPCs whose data has the table flag get a stored
 * value on read. Adding experience seeds a missing entry from the user preset first. Clone gives
 * the copy its own experience dictionary.
 */
using System;
using System.Collections.Generic;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBGFInfo : RsDBVersion, ICloneable
	{
		private int baseEXP = 1;
		private SortedDictionary<int, int> levelTable = new SortedDictionary<int, int>();

		private List<int> lvls = new List<int>();

		public Dictionary<int, int> GF_Dic = new Dictionary<int, int>();

		public RsDBGFInfo()
		{
		}

		public object Clone()
		{
			RsDBGFInfo clone = (RsDBGFInfo)base.MemberwiseClone();

			// Gives the copy its own dictionary, so experience added through either
			// instance does not show in the other.
			clone.GF_Dic = new Dictionary<int, int>(GF_Dic);

			return clone;
		}

		public void InitByServer()
		{
		}

		public int GetGFExp(int npcId)
		{
			// NPCs without the table flag read as 0 and get no entry; on first read, a flagged NPC
			// is seeded with the preset value.
			if (DBC_NpcData.GetData(npcId).IsGFTable)
			{
				if (GF_Dic.ContainsKey(npcId))
				{
					return GF_Dic[npcId];
				}
				else
				{
					baseEXP = RsNetGameData.Get.UserPreset.GFExp;

					GF_Dic.Add(npcId, baseEXP);
					return baseEXP;
				}
			}
			else
			{
				return 0;
			}
		}

		public int AddGFExp(int npcId, int amount)
		{
			if (GF_Dic.ContainsKey(npcId))
			{
				GF_Dic[npcId] += amount;
			}
			else
			{
				// AddGFExp does not check the table flag, so any NPC id gets an entry of preset
				// plus amount.
				baseEXP = RsNetGameData.Get.UserPreset.GFExp;

				GF_Dic.Add(npcId, baseEXP + amount);
			}

			return GF_Dic[npcId];
		}

		public int GetGFLevel(int exp)
		{
			int result = 0;

			// The table is fetched once and its keys are cached in ascending order; later calls
			// reuse both.
			if (levelTable.Count < 1)
			{
				levelTable = RsNetGameData.Get.GetGFTableDic();

				lvls = new List<int>(levelTable.Keys);
			}

			for (int i = 0; i < lvls.Count - 1; ++i)
			{
				int key = levelTable[lvls[i]];
				// This looks up the level number plus one, so levels are expected to be
				// consecutive integers. With {1:0, 2:100, 3:300}, exp 150 matches at level 2 and
				// exp 500 returns 3. Exp below the first threshold, or a table with one entry,
				// gives 0.
				int nextKey = levelTable[lvls[i] + 1];

				if (exp >= key && exp < nextKey)
				{
					result = lvls[i];
					break;
				}
				else if (exp >= levelTable[lvls[lvls.Count - 1]])
				{
					result = lvls[lvls.Count - 1];
					break;
				}
			}

			return result;
		}

		public int GetGFLevelByNPCId(int id)
		{
			if (DBC_NpcData.GetData(id).IsGFTable == false)
			{
				return 0;
			}

			return GetGFLevel(GetGFExp(id));
		}
	}
}

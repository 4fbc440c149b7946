/*
 * Tracks each NPC's goodwill experience and per-NPC collection records, turns experience into a
 * level, next threshold and title using a level table loaded on first use, and runs a repeating
 * NPC-visit timer inherited from CDTimer. GF_Dic holds the experience values: SetByDB,
 * SetByValrinor and the add and set methods write them, and the level lookups read them.
 * UserGFInfoDic holds the per-NPC records that SetNPCNew, CheckHaveNPC and CheckNewQuestNPC use.
 * When the timer finishes, the home field may start auto-spawning NPCs, and SaveTimer stores the
 * current time and starts the next wait.
 */
using EZData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using UnityEngine;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 용품 경험치 컨테이너
    /// </summary>
    public class CDGFInfo : CDTimer
    {
        /// <summary>
        /// 타이머 시작 flag
        /// </summary>
        public bool IsEnableTimer = false;

        /// <summary>
        /// 경험치 리스트
        /// </summary>
        public Dictionary<int, int> GF_Dic = new Dictionary<int, int>();

        // 용품 도감 호감도 정보
        public Dictionary<int, UserGFInfo> UserGFInfoDic = new Dictionary<int, UserGFInfo>();

        /// <summary>
        /// 레벨 순으로 정렬된 레벨에 대한 경험치 테이블 
        /// </summary>
        SortedDictionary<int, int> levelTable = new SortedDictionary<int, int>();
        /// <summary>
        /// 레벨(Level) 리스트
        /// </summary>
        List<int> lvls = new List<int>();

        /// <summary>
        /// 생성자
        /// </summary>
        public CDGFInfo()
        {

        }

        /// <summary>
        /// DB로 부터 경험치 정보를 SET하기 위함
        /// </summary>
        /// <param name="GFInfo"></param>
        public void SetByDB(RsDBGFInfo GFInfo)
        {
            // A null argument leaves the current state unchanged.
            if (GFInfo != null)
            {
                RsNetFunction.CopyTo(this, GFInfo);
                // GF_Dic is reassigned after CopyTo, so this dictionary takes precedence over
                // whatever CopyTo wrote to it.
                GF_Dic = RsNetFunction.DeepCopyDictionary<int, int>(GFInfo.GF_Dic, null);
            }
        }

        /// <summary>
        /// Zinny로 부터 경험치 정보를 SET하기 위함
        /// </summary>
        /// <param name="npcGoodFeelExps"></param>
        public void SetByValrinor(Dictionary<int, UserGFInfo> npcGoodFeelExps)
        {
            if (npcGoodFeelExps != null)
            {
                IDictionaryEnumerator enumerator = npcGoodFeelExps.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    UserGFInfo npcGoodFeelExp = enumerator.Value as UserGFInfo;

                    // Each incoming record updates GF_Dic and replaces any earlier UserGFInfoDic
                    // entry, keyed by the record's own npcId rather than the dictionary key.
                    SetGFExp(npcGoodFeelExp.npcId, npcGoodFeelExp.gfExp);

                    if (UserGFInfoDic.ContainsKey(npcGoodFeelExp.npcId))
                    {
                        UserGFInfoDic.Remove(npcGoodFeelExp.npcId);
                    }

                    UserGFInfoDic.Add(npcGoodFeelExp.npcId, npcGoodFeelExp);
                }
            }
        }

        /// <summary>
        /// 해당 npc에 대한 new로 변경 처리
        /// </summary>
        /// <param name="npcId"></param>
        public void SetNPCNew(int npcId)
        {
            if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
            {
                // On networks other than Valrinor, the info list is filled lazily with a blank entry
                // for every NPC the first time it is needed, so the lookup below can find the NPC.
                if (UserGFInfoDic.Count == 0)
                {
                    List<DBC_NpcData> lstNpc = DBC_NpcData.GetAll();
                    for (int i = 0; i < lstNpc.Count; i++)
                    {
                        UserGFInfo UGFInfo = new UserGFInfo();
                        UGFInfo.npcId = lstNpc[i].NpcId;
                        UserGFInfoDic.Add(lstNpc[i].NpcId, UGFInfo);
                    }
                }
            }
            // An NPC with no entry is ignored. A found NPC has its experience reset to 0 and is
            // marked as obtained, which CheckHaveNPC later reports.
            UserGFInfo tempGFInfo;
            if (UserGFInfoDic.TryGetValue(npcId, out tempGFInfo))
            {
                tempGFInfo.gfExp = 0;
                tempGFInfo.haveGotten = true;
                UserGFInfoDic.Remove(tempGFInfo.npcId);
                UserGFInfoDic.Add(tempGFInfo.npcId, tempGFInfo);
            }
        }

        public override void UpdateTimer()
        {
            base.UpdateTimer();
        }

        /// <summary>
        /// 타이머 완료
        /// </summary>
        protected override void OnCompleteTimer()
        {
            base.OnCompleteTimer();

            try
            {
                // NPCs only start auto-spawning while the player is in the home field, and
                // SaveTimer runs after that attempt to begin the next wait.
                if (RsNPCManager.Get != null && ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.MyHome)
                {
                    RsNPCManager.Get.StartAutoSpwan();
                }

                SaveTimer();
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// 타이머 저장 갱신
        /// </summary>
        public void SaveTimer()
        {
            // Records the current UTC time as the last visit and saves it, so SetTimer measures
            // the next wait from now.
            RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time = RsTimeSystem.UtcNow;
            RsGlobalLocalDBMgr.Get.SaveOption();
            SetTimer();
        }

        /// <summary>
        /// 타이머를 시작함
        /// </summary>
        public void SetTimer()
        {
            // DateTime.MaxValue marks a visit time that was never stored, and AddSeconds on it
            // would throw, so the current time is saved first.
            if (RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time == DateTime.MaxValue)
            {
                RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time = RsTimeSystem.UtcNow;
                RsGlobalLocalDBMgr.Get.SaveOption();
            }
            // The timer ends NPC_VISIT_WAIT_TIME_SECOND after the stored visit, so a visit at time
            // T with a 600-second wait ends at T+600s, and a T far in the past ends almost at
            // once.
            DateTime TargetTime = RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time.AddSeconds(RsServerConstants.Get.NPC_VISIT_WAIT_TIME_SECOND);
            InitTimer(RsTimeSystem.UtcNow, TargetTime);
        }

        /// <summary>
        /// 경험치 정보 얻어 옴
        /// </summary>
        /// <param name="npcId"></param>
        /// <returns></returns>
        public int GetGFExp(int npcId)
        {
            // Id 0, an unknown NPC, an NPC whose IsGFTable is false and an NPC with no GF_Dic
            // entry all return 1.
            if (npcId == 0)
                return 1;
            if (DBC_NpcData.GetData(npcId) == null)
                return 1;
            if (DBC_NpcData.GetData(npcId).IsGFTable &&
                GF_Dic.ContainsKey(npcId))
            {
                return GF_Dic[npcId];
            }
            else
                return 1;


        }

        /// <summary>
        /// 경험치 세팅
        /// </summary>
        /// <param name="npcId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int SetGFExp(int npcId, int amount)
        {
            // Overwrites an existing entry or adds a new one.
            if (GF_Dic.ContainsKey(npcId))
            {
                GF_Dic[npcId] = amount;
                return GF_Dic[npcId];
            }
            else
            {
                GF_Dic.Add(npcId, amount);
                return 1;
            }
        }

        /// <summary>
        /// 경험치 증가
        /// </summary>
        /// <param name="npcId"></param>
        /// <param name="AddGf"></param>
        public void AddGFExp(int npcId, int AddGf)
        {
            // A missing entry reads as 1, so adding 10 for a goodwill NPC with no entry yet stores
            // 11.
            int CurGf = GetGFExp(npcId);
            SetGFExp(npcId, CurGf + AddGf);
        }

        /// <summary>
        /// 경험치로 레벨 얻어옴
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public int GetGFLevel(int exp)
        {
            int Level = 0;
            // The table is loaded only while it is empty, so an empty result is requested again on
            // the next call.
            if (levelTable.Count < 1)
            {
                levelTable = RsNetGameData.Get.GetGFTableDic();
                lvls = new List<int>(levelTable.Keys);
            }

            // Each step tests the bracket from level lvls[i] up to level lvls[i]+1, which must
            // also be a key. With {1:0, 2:100, 3:300}, exp 150 matches the second bracket and
            // gives level 2, exp 500 passes the last threshold and gives 3, and exp below 0 gives
            // 0.
            for (int i = 0; i < (lvls.Count - 1); i++)
            {
                int gfTable1 = levelTable[lvls[i]];
                int gfTable2 = levelTable[lvls[i] + 1];
                if (exp >= gfTable1 && exp < gfTable2)
                {
                    Level = lvls[i];
                    break;
                }
                else if (exp >= levelTable[lvls[lvls.Count - 1]])
                {
                    Level = lvls[lvls.Count - 1];
                    break;
                }
            }
            // Returns 0 when no bracket matched, including when the table has fewer than two
            // levels.
            return Level;
        }

        /// <summary>
        /// npcid로 레벨 얻어옴
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetGFLevelByNPCId(int id)
        {
            // Id 0, unknown NPCs and NPCs whose IsGFTable is false have level 0.
            if (id == 0)
                return 0;

            if (DBC_NpcData.GetData(id) == null)
                return 0;
            if (!DBC_NpcData.GetData(id).IsGFTable)
                return 0;

            int exp = GetGFExp(id);

            int level = GetGFLevel(exp);

            return level;
        }

        /// <summary>
        /// 다음 경험치 값을 가져옴
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public int GetNextEXP(int exp)
        {
            if (levelTable.Count < 1)
            {
                levelTable = RsNetGameData.Get.GetGFTableDic();
                lvls = new List<int>(levelTable.Keys);
            }
            int nextEXP = 0;
            // Experience at or above GF_MAX_EXP returns that maximum. Otherwise the result is the
            // upper bound of the bracket holding exp: with {1:0, 2:100, 3:300}, exp 150 gives 300.
            if(exp >= RsNetGameData.Get.GF_MAX_EXP)
            {
                return RsNetGameData.Get.GF_MAX_EXP;
            }
            for (int i = 0; i < (lvls.Count - 1); i++)
            {
                int gfTable1 = levelTable[lvls[i]];
                int gfTable2 = levelTable[lvls[i] + 1];
                if (exp >= gfTable1 && exp < gfTable2)
                {
                    nextEXP = gfTable2;
                    break;
                }
            }
            // Returns 0 when no bracket contains exp, for example exp at or above the last
            // threshold but below GF_MAX_EXP.
            return nextEXP;
        }

        /// <summary>
        /// 닉넴 얻어 옴
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public string GetNickName(int exp)
        {
            if (levelTable.Count < 1)
            {
                levelTable = RsNetGameData.Get.GetGFTableDic();
                lvls = new List<int>(levelTable.Keys);
            }
            for (int i = 0; i < (lvls.Count - 1); i++)
            {
                int gfTable1 = levelTable[lvls[i]];
                int gfTable2 = levelTable[lvls[i] + 1];
                if (exp >= gfTable1 && exp < gfTable2)
                {
                    // The title comes from the DBC_GFTable row of the bracket's lower level. A
                    // missing row keeps the search going, and exp at or above the last threshold
                    // matches no bracket, which gives the empty string.
                    DBC_GFTable gf = DBC_GFTable.GetData(lvls[i]);
                    if (gf != null)
                        return gf.GFName;
                }
            }
            return string.Empty;
        }

        public bool CheckHaveNPC(int npcId)
        {
            UserGFInfo tempGFInfo;
            if (UserGFInfoDic.TryGetValue(npcId, out tempGFInfo))
            {
                // NPCs with no record count as not obtained.
                return tempGFInfo.haveGotten;
            }
            return false;
        }

        /// <summary>
        /// Finds every NPC that opens with the given quest. Each book entry for that NPC with an
        /// icon tag may turn on the guidebook's new badge, and the NPC is then marked as obtained
        /// through SetNPCNew.
        /// </summary>
        public void CheckNewQuestNPC(int questId)
        {
            // On Valrinor, a per-NPC "new" tag is kept on the server: a stored "false" shows the
            // badge again, and a missing tag shows it and stores "false".
            if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                Dictionary<string, string> cDict = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.NPCBookTagInfo);
                List<DBC_NpcData> lstNpc = DBC_NpcData.GetAll();
                for (int j = 0; j < lstNpc.Count; j++)
                {
                    DBC_NpcData npcData = lstNpc[j];
                    if (npcData == null)
                        continue;
                    for (int i = 0; i < npcData.NpcOpenValueArray.Length; i++)
                    {
                        // The break after a match means an NPC is handled once, even if the quest
                        // appears in its open list more than once.
                        if (questId == npcData.NpcOpenValueArray[i])
                        {
                            List<DBC_BookData> bookData = DBC_BookData.GetAll();
                            for (int k = 0; k < bookData.Count; k++)
                            {
                                if (npcData.NpcId == bookData[k].NpcId && bookData[k].IconTag != Ref_IconTagType.NONE)
                                {
                                    
                                    string nStr = string.Empty;
                                    if (cDict != null)
                                    {
                                        if (cDict.TryGetValue(npcData.NpcId.ToString(), out nStr))
                                        {
                                            // A stored tag other than "false" leaves the badge as
                                            // it is, and continue moves on to the next book entry.
                                            if (nStr == "false")
                                            {
                                                CDMainMenu.Get.GuideBook_ShowNewBadge = true;
                                            }
                                            continue;
                                        }
                                    }
                                    // Reached when the tag list is null or has no entry for this
                                    // NPC. The badge is shown and "false" is stored on the server
                                    // for the NPC.
                                    CDMainMenu.Get.GuideBook_ShowNewBadge = true;
                                    RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.NPCBookTagInfo, npcData.NpcId.ToString(), "false");
                                }
                            }
                            // New Flag값 바꿔줌
                            SetNPCNew(npcData.NpcId);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without a server tag list, every matching book entry with an icon tag shows the
                // badge.
                List<DBC_NpcData> lstNpc = DBC_NpcData.GetAll();
                for (int j = 0; j < lstNpc.Count; j++)
                {
                    DBC_NpcData npcData = lstNpc[j];
                    if (npcData == null)
                        continue;
                    for (int i = 0; i < npcData.NpcOpenValueArray.Length; i++)
                    {
                        if (questId == npcData.NpcOpenValueArray[i])
                        {
                            List<DBC_BookData> bookData = DBC_BookData.GetAll();
                            for (int k = 0; k < bookData.Count; k++)
                            {
                                if (npcData.NpcId == bookData[k].NpcId && bookData[k].IconTag != Ref_IconTagType.NONE)
                                {
                                    CDMainMenu.Get.GuideBook_ShowNewBadge = true;
                                }
                            }
                            // New Flag값 바꿔줌
                            SetNPCNew(npcData.NpcId);
                            break;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Defines one NPC AI step and the scene component that holds a group of steps. RsNPCAIData stores
 * a step's type, target tile, target item, talk texts in three languages, links to other steps by
 * AIID and camera settings, and copies all of these to and from DBC_NPCAIData records.
 * RsNPCAIDataGroup keeps its steps in NpcAIDataDic and a world position for each step in nodeDic,
 * both keyed by AIID, and fills them from the DB by AIGroupId. When the object is selected in the
 * editor, it draws lines between the move and spawn nodes and writes each node's position back
 * into its step's tile coordinate. The tile and NPC managers are looked up lazily, through parents
 * or a scene-wide search outside play mode and through singletons in play mode.
 */
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// NPC만들때 설정해줘야 하는 AI값
/// </summary>
public class RsNPCAIData
{
    public int AIID;                        //해당 AI의 ID
    public int AIGroupID;                   //AINPC에 해당함...
    public bool IsStartType = false;        //처음에 시작하게 될 AI인지 판별용도...
    public eRsNPCAItype AIType;             //어떤 AI 종류인지?...

    //AI 관련...
    public TileCoord Move_Point_TileCoord;  //AI NPC 이동 시킬 타일 위치
    public string AI_Description = string.Empty;    //AI 설명...
    public string Move_ArriveText_Kor = string.Empty;  //타일에 도착했을때 텍스트
    public string Move_ArriveText_Eng = string.Empty;  //타일에 도착했을때 텍스트
    public string Move_ArriveText_Jpn = string.Empty;  //타일에 도착했을때 텍스트
    public float Move_ArriveRestTime = 0;               //타일에 도착해서 쉬고있을 시간...
    public List<string> Move_Anim_Names = new List<string>();   //타일로 이동시 실행시킬 애니메이션 이름...
    /// <summary>
    /// These link fields name other steps by AIID, so the steps of a group form a graph that is
    /// followed by ID rather than by list order.
    /// </summary>
    public int Move_NextAIID = 0;                       //다음으로 진행 시킬 AIID...
    public int Move_TouchLinkAIID = 0;                  //다음으로 터치하면 진행되는 AIID
    public int ToTarget_Obj_ItemID;                     //AI NPC가 이동 시킬때 어떤 타겟을 이용하여 AI를 진행할지?...
    public string ToTarget_ArriveText_Kor = string.Empty;  //AI가 타겟 도달시 출력 텍스트...
    public string ToTarget_ArriveText_Eng = string.Empty;  //AI가 타겟 도달시 출력 텍스트...
    public string ToTarget_ArriveText_Jpn = string.Empty;  //AI가 타겟 도달시 출력 텍스트...
    public float ToTarget_ArriveRestTime = 0;           //타겟에 도착해서 쉬고있을 시간...
    public int ToTarget_NextAIID = 0;                   //다음으로 진행 시킬 AIID...
    public int NoTarget_NextAIID = 0;                   //AI NPC가 이동 시킬때, 해당 아이템 타입이 맵안에 없을때 진행될 AI...
    public int Totarget_TouchLinkAIID = 0;              //이전 AI가 타겟형일때 다음으로 터치하면 진행될 AIID

    //TalkType 일때 여기 Talk관련 부분 값을 셋팅함...
    public string Talk_AskText_Kor = string.Empty;        //NPC 질문 텍스트
    public string Talk_AskText_Eng = string.Empty;        //NPC 질문 텍스트
    public string Talk_AskText_Jpn = string.Empty;        //NPC 질문 텍스트
    /// <summary>
    /// Stored and copied as it is; nothing in this class checks it against the lengths of the reply
    /// lists.
    /// </summary>
    public int ReplyCount;                              //답변문 갯수 한국어/영어 리스트 갯수가 다른 경우 한국어에 맞춰서 설정..
    public List<string> Talk_ReplyTextList_Kor     //NPC에게 답변시 출력되는 표현들 답변 갯수에 따라서 알아서 셋팅됨..
        = new List<string>();
    public List<string> Talk_ReplyTextList_Eng     //NPC에게 답변시 출력되는 표현들 답변 갯수에 따라서 알아서 셋팅됨..
        = new List<string>();
    public List<string> Talk_ReplyTextList_Jpn     //NPC에게 답변시 출력되는 표현들 답변 갯수에 따라서 알아서 셋팅됨..
        = new List<string>();
    public List<int> Talk_Reply_AI_Id_List          //답변에 해당하는 AI ID
        = new List<int>();
    public float Talk_RestTime = 0;                     //대화메세지가 출력된 직후 대화효과가 종료되기까지 시간지연 초단위...
    public int Talk_NoReplyAIID = 0;                    //답변없이 메세지 출력후 시간 경과가 사라진 다음 진행될 AIID

    //카메라 설정
    public bool isAttatchCamera = false;
    public float CameraOffset_X;
    public float CameraOffset_Y;
    public float ZoomFactor;
    

    public RsNPCAIData() {

    }

    public RsNPCAIData(int aiId)
    {
        AIID = aiId;
    }

    /// <summary>
    /// Picks the field for RsLanguage.CurrentLanguage, and any language other than the three
    /// handled falls back to the English text; the next three properties follow the same rule.
    /// </summary>
    public string Move_ArriveText
    {
        get
        {
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor:
                    return Move_ArriveText_Kor;
                case RsLanguage.eDefine._Eng:
                    return Move_ArriveText_Eng;
                case RsLanguage.eDefine._Jpn:
                    return Move_ArriveText_Jpn;
            }
            return Move_ArriveText_Eng;
        }
    }

    public string ToTarget_ArriveText
    {
        get
        {
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor:
                    return ToTarget_ArriveText_Kor;
                case RsLanguage.eDefine._Eng:
                    return ToTarget_ArriveText_Eng;
                case RsLanguage.eDefine._Jpn:
                    return ToTarget_ArriveText_Jpn;
            }
            return ToTarget_ArriveText_Eng;
        }
    }

    public string Talk_AskText
    {
        get
        {
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor:
                    return Talk_AskText_Kor;
                case RsLanguage.eDefine._Eng:
                    return Talk_AskText_Eng;
                case RsLanguage.eDefine._Jpn:
                    return Talk_AskText_Jpn;
            }
            return Talk_AskText_Eng;
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that edits it changes this step's
    /// data.
    /// </summary>
    public List<string> Talk_ReplyTextList
    {
        get
        {
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor:
                    return Talk_ReplyTextList_Kor;
                case RsLanguage.eDefine._Eng:
                    return Talk_ReplyTextList_Eng;
                case RsLanguage.eDefine._Jpn:
                    return Talk_ReplyTextList_Jpn;
            }
            return Talk_ReplyTextList_Eng;
        }
    }

    /// <summary>
    /// Builds a flat DB record: the enum becomes an int, the tile coordinate is split into X and Y,
    /// and each list becomes a new array through ToArray, so later edits to the lists do not reach
    /// the record.
    /// </summary>
    public DBC_NPCAIData ConvertToDBCData()
    {
        return new DBC_NPCAIData
        {
            AIID = this.AIID,
            AIGroupID = this.AIGroupID,
            AIDes = this.AI_Description,
            IsStartType = this.IsStartType,
            AIType = (int)this.AIType,
            Move_Point_TileCoord_X = this.Move_Point_TileCoord.x,
            Move_Point_TileCoord_Y = this.Move_Point_TileCoord.y,
            Move_ArriveText_Kor = this.Move_ArriveText_Kor,
            Move_ArriveText_Eng = this.Move_ArriveText_Eng,
            Move_ArriveText_Jpn = this.Move_ArriveText_Jpn,
            Move_ArriveRestTime = this.Move_ArriveRestTime,
            Move_Anim_NamesArray = this.Move_Anim_Names.ToArray(),
            Move_NextAIID = this.Move_NextAIID,
            Move_TouchLinkAIID = this.Move_TouchLinkAIID,
            ToTarget_Obj_ItemID = this.ToTarget_Obj_ItemID,
            ToTarget_ArriveText_Kor = this.ToTarget_ArriveText_Kor,
            ToTarget_ArriveText_Eng = this.ToTarget_ArriveText_Eng,
            ToTarget_ArriveText_Jpn = this.ToTarget_ArriveText_Jpn,
            ToTarget_ArriveRestTime = this.ToTarget_ArriveRestTime,
            ToTarget_NextAIID = this.ToTarget_NextAIID,
            NoTarget_NextAIID = this.NoTarget_NextAIID,
            Totarget_TouchLinkAIID = this.Totarget_TouchLinkAIID,
            Talk_AskText_Kor = this.Talk_AskText_Kor,
            Talk_AskText_Eng = this.Talk_AskText_Eng,
            Talk_AskText_Jpn = this.Talk_AskText_Jpn,
            ReplyCount = this.ReplyCount,
            Talk_ReplyTextList_KorArray = this.Talk_ReplyTextList_Kor.ToArray(),
            Talk_ReplyTextList_EngArray = this.Talk_ReplyTextList_Eng.ToArray(),
            Talk_ReplyTextList_JpnArray = this.Talk_ReplyTextList_Jpn.ToArray(),
            Talk_Reply_AI_Id_ListArray = this.Talk_Reply_AI_Id_List.ToArray(),
            Talk_RestTime = this.Talk_RestTime,
            Talk_NoReplyAIID = this.Talk_NoReplyAIID,
            IsAttatchCamera = this.isAttatchCamera,
            CameraOffset_X = this.CameraOffset_X,
            CameraOffset_Y = this.CameraOffset_Y,
            ZoomFactor = this.ZoomFactor,
        };
    }

    /// <summary>
    /// Reverse of ConvertToDBCData, which overwrites every field; each list is rebuilt from its
    /// array, so a null array in the record makes the List constructor throw ArgumentNullException.
    /// </summary>
    public void SetByDB(DBC_NPCAIData dbData)
    {
        AIID = dbData.AIID;
        AIGroupID = dbData.AIGroupID;
        AI_Description = dbData.AIDes;
        AIType = (eRsNPCAItype)dbData.AIType;
        IsStartType = dbData.IsStartType;
        // The tile coordinate is rebuilt from the two separate X and Y columns that
        // ConvertToDBCData writes.
        Move_Point_TileCoord = new TileCoord(dbData.Move_Point_TileCoord_X, dbData.Move_Point_TileCoord_Y);
        Move_ArriveText_Kor = dbData.Move_ArriveText_Kor;
        Move_ArriveText_Eng = dbData.Move_ArriveText_Eng;
        Move_ArriveText_Jpn = dbData.Move_ArriveText_Jpn;
        Move_ArriveRestTime = dbData.Move_ArriveRestTime;
        Move_Anim_Names = new List<string>(dbData.Move_Anim_NamesArray);
        Move_NextAIID = dbData.Move_NextAIID;
        Move_TouchLinkAIID = dbData.Move_TouchLinkAIID;
        ToTarget_Obj_ItemID = dbData.ToTarget_Obj_ItemID;
        ToTarget_ArriveText_Kor = dbData.ToTarget_ArriveText_Kor;
        ToTarget_ArriveText_Eng = dbData.ToTarget_ArriveText_Eng;
        ToTarget_ArriveText_Jpn = dbData.ToTarget_ArriveText_Jpn;
        ToTarget_ArriveRestTime = dbData.ToTarget_ArriveRestTime;
        ToTarget_NextAIID = dbData.ToTarget_NextAIID;
        NoTarget_NextAIID = dbData.NoTarget_NextAIID;
        Totarget_TouchLinkAIID = dbData.Totarget_TouchLinkAIID;
        Talk_AskText_Kor = dbData.Talk_AskText_Kor;
        Talk_AskText_Eng = dbData.Talk_AskText_Eng;
        Talk_AskText_Jpn = dbData.Talk_AskText_Jpn;
        ReplyCount = dbData.ReplyCount;
        Talk_ReplyTextList_Kor = new List<string>(dbData.Talk_ReplyTextList_KorArray);
        Talk_ReplyTextList_Eng = new List<string>(dbData.Talk_ReplyTextList_EngArray);
        Talk_ReplyTextList_Jpn = new List<string>(dbData.Talk_ReplyTextList_JpnArray);
        Talk_Reply_AI_Id_List = new List<int>(dbData.Talk_Reply_AI_Id_ListArray);
        Talk_RestTime = dbData.Talk_RestTime;
        Talk_NoReplyAIID = dbData.Talk_NoReplyAIID;
        isAttatchCamera = dbData.IsAttatchCamera;
        CameraOffset_X = dbData.CameraOffset_X;
        CameraOffset_Y = dbData.CameraOffset_Y;
        ZoomFactor = dbData.ZoomFactor;
    }

    /// <summary>
    /// Shows only the two IDs, for example "RsNPCAIData[AIID=5, AIGroupID=2]".
    /// </summary>
    public override string ToString()
    {
        string str = "RsNPCAIData[";
        str += "AIID=";
        str += AIID.ToString();
        str += ", ";
        str += "AIGroupID=";
        str += AIGroupID.ToString();
        str += "]";
        return str;
    }
}

/// <summary>
/// 아래 클래스는 NPCAI에 순서를 정해주기위한 부분...
/// </summary>
public class RsNPCAIDataGroup : RsNpcBase
{
    public bool initialized = false;
    public int AIGroupId;
    public int OwnerNPCId;
    public Type_AITargetType AITargetType = Type_AITargetType.NPCVISIT;
    /// <summary>
    /// The range is inclusive, and it is checked against the owner NPC's GF level in IsAvailableAI;
    /// a minimum and a maximum of 0 both make the group available at any level.
    /// </summary>
    public int NpcGFMinLv = 1;
    public int NpcGFMaxLv = 10;
    /// <summary>
    /// Backing field for IsAvailableAI; every read overwrites it, so a value stored through the
    /// setter lasts only until the next read.
    /// </summary>
    private bool _IsAvailableAI = false;

    public List<int> AICondition_ZoneOpenList = new List<int>();
    /// <summary>
    /// Filled only by SetByDB; ConvertToDBCData writes the keys of NpcAIDataDic instead of this
    /// list.
    /// </summary>
    public List<int> NPCAIDataId_List = new List<int>();


    public string pathName = string.Empty;
    public string initialName = string.Empty;
    public Dictionary<int, RsNPCAIData> NpcAIDataDic = new Dictionary<int, RsNPCAIData>(); //AIID 에 해당함



    public Color pathColor = Color.cyan;

    protected RsFieldTileMgr mTileMgr = null;
    protected RsNPCManager mNPCManager = null;


    /// <summary>
    /// Editor node position for each AIID, in world space. AddNewAI, LoadAIData, RemoveAIData and
    /// ResetAIGroup keep its keys in step with NpcAIDataDic, and UpdateNpcAIDataNodes expects a
    /// node for every step.
    /// </summary>
    public Dictionary<int, Vector2> nodeDic = new Dictionary<int, Vector2>();



    /// <summary>
    /// Recomputes the result on each read. Example: with min 1 and max 10, level 3 gives true and
    /// level 11 gives false; with min 0 and max 0, any level gives true.
    /// </summary>
    public bool IsAvailableAI
    {
        get
        {
            int gfLv = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(this.OwnerNPCId);

            if ((gfLv >= this.NpcGFMinLv) && (gfLv <= this.NpcGFMaxLv))
            {
                _IsAvailableAI = true;
            }
            else if (this.NpcGFMinLv == 0 && this.NpcGFMaxLv == 0)
            {
                _IsAvailableAI = true;
            }
            else
            {
                _IsAvailableAI = false;
            }

            return _IsAvailableAI;
        }
        set { this._IsAvailableAI = value; }
    }

    /// <summary>
    /// Cached once found. Outside play mode it searches the parents first, then takes the first
    /// result of Resources.FindObjectsOfTypeAll, which can also return inactive objects. In play
    /// mode it uses the singleton. If nothing is found the value stays null and the lookup is tried
    /// again on the next read.
    /// </summary>
    public RsFieldTileMgr MyTileMgr
    {
        get
        {
            if (mTileMgr == null)
            {
                if (Application.isPlaying == false)
                {
                    mTileMgr = gameObject.GetComponentInParent<RsFieldTileMgr>();
                    if (mTileMgr == null)
                    {
                        RsFieldTileMgr[] ary = Resources.FindObjectsOfTypeAll<RsFieldTileMgr>();
                        if (ary != null && ary.Length > 0)
                        {
                            mTileMgr = ary[0];
                        }
                    }
                }
                else
                {
                    mTileMgr = RsFieldTileMgr.Get;
                }
            }

            return mTileMgr;
        }
    }

    /// <summary>
    /// Uses the same lookup order as MyTileMgr, but only an instance found by the scene-wide search
    /// has initNpcDatas called on it before use.
    /// </summary>
    public RsNPCManager MyNPCManager
    {
        get
        {
            if (mNPCManager == null)
            {
                if (Application.isPlaying == false)
                {
                    mNPCManager = gameObject.GetComponentInParent<RsNPCManager>();
                    if (mNPCManager == null)
                    {
                        RsNPCManager[] ary = Resources.FindObjectsOfTypeAll<RsNPCManager>();
                        if (ary != null && ary.Length > 0)
                        {
                            mNPCManager = ary[0];
                            mNPCManager.initNpcDatas();
                        }
                    }
                }
                else
                {
                    mNPCManager = RsNPCManager.Get;
                }
            }

            return mNPCManager;
        }
    }

    /// <summary>
    /// Returns a new list of nodeDic keys on every read; DrawPath uses this enumeration order as
    /// the path order.
    /// </summary>
    public List<int> nodes
    {
        get
        {
            return new List<int>(nodeDic.Keys);
        }
    }

    /// <summary>
    /// Unregisters the group from the manager by its group ID before destroying its GameObject at
    /// once with DestroyImmediate.
    /// </summary>
    public void RemoveSelf()
    {
        MyNPCManager.NpcAIDataGroupDic.Remove(this.AIGroupId);
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// The new step gets its ID from the manager and this group's ID. Dictionary.Add throws if that
    /// AIID is already in NpcAIDataDic.
    /// </summary>
    public void AddNewAI()
    {
        int aId = MyNPCManager.GetNewAIID(AIGroupId);
        RsNPCAIData newData = new RsNPCAIData(aId);
        newData.AIGroupID = this.AIGroupId;
        NpcAIDataDic.Add(aId, newData);

        // Any older node for the same AIID is replaced, so a new step always starts at the origin
        // (0, 0).
        if (nodeDic.ContainsKey(aId))
        {
            nodeDic.Remove(aId);
            nodeDic.Add(aId, new Vector2(0, 0));
        }
        else
        {
            nodeDic.Add(aId, new Vector2(0, 0));
        }
    }

    /// <summary>
    /// Load the AI data of this group from the DB....
    /// </summary>
    public void LoadAIData()
    {
        // Any exception is swallowed, so a failed load keeps the steps that were added before the
        // failure and reports nothing.
        try 
        {
            // Reads by AIGroupId, so SetByDB or another assignment of the group ID must come
            // before this call.
            List<DBC_NPCAIData> resultList = DBC_NPCAIData.GetAll(this.AIGroupId);
            if (resultList != null)
            {
                for (int iLoop = 0; iLoop < resultList.Count; iLoop++)
                {
                    RsNPCAIData newData = new RsNPCAIData();
                    newData.SetByDB(resultList[iLoop]);

                    // A step already in the dictionary is kept as it is, so reloading does not
                    // overwrite steps edited in memory.
                    if (NpcAIDataDic.ContainsKey(newData.AIID) == false)
                    {
                        NpcAIDataDic.Add(newData.AIID, newData);
                    }

                    // A node is added only when missing and when a tile manager exists; its
                    // position is the step's tile converted to world space at Z zero.
                    if ((nodeDic.ContainsKey(newData.AIID) == false)
                        && (MyTileMgr != null))
                    {
                        Vector2 mp = MyTileMgr.GetWorldPosByTileCoord(newData.Move_Point_TileCoord, eRsFieldZValue.Zero);
                        nodeDic.Add(newData.AIID, mp);
                    }
                }
            }
        }
        catch (System.Exception) 
        {
        }
    }

    /// <summary>
    /// Writes this group's AIGroupId into every step it holds. Only fields of the stored objects
    /// change, not the dictionary's keys, so the enumeration stays valid.
    /// </summary>
    public void SetNPCIdToAIData()
    {
        IEnumerator<KeyValuePair<int, RsNPCAIData>> data = NpcAIDataDic.GetEnumerator();
        while (data.MoveNext())
        {
            int aiId = data.Current.Key;
            NpcAIDataDic[aiId].AIGroupID = this.AIGroupId;
        }
    }

    public RsNPCAIData GetNPCAIData(int id)
    {
        // Returns null when no step has this AIID.
        if (NpcAIDataDic.ContainsKey(id))
        {
            return NpcAIDataDic[id];
        }

        return null;
    }

    /// <summary>
    /// Remove the AIID at dic...
    /// </summary>
    /// <param name="aiID"></param>
    public void RemoveAIData(int aiID)
    {
        // Removes the step and its node together so the two dictionaries keep matching keys; a
        // missing ID does nothing.
        NpcAIDataDic.Remove(aiID);
        nodeDic.Remove(aiID);
    }

    /// <summary>
    /// Initialize the groupdata
    /// </summary>
    public void ResetAIGroup()
    {
        // Clears only the steps and nodes; the group's IDs, level range and zone list are left as
        // they are.
        NpcAIDataDic.Clear();
        nodeDic.Clear();
    }

    /// <summary>
    /// The step ID list comes from the keys currently in NpcAIDataDic, so steps added or removed in
    /// the editor are saved.
    /// </summary>
    public DBC_NPCAIDataGroup ConvertToDBCData()
    {
        return new DBC_NPCAIDataGroup
        {
            AIGroupId = this.AIGroupId,
            AITargetType = (int)this.AITargetType,
            NPCId = this.OwnerNPCId,
            NpcGFMinLv = this.NpcGFMinLv,
            NpcGFMaxLv = this.NpcGFMaxLv,
            AICondition_ZoneOpenListArray = this.AICondition_ZoneOpenList.ToArray(),
            NPCAIDataId_ListArray = this.NpcAIDataDic.Keys.ToArray(),
        };
    }

    /// <summary>
    /// Sets only group-level values and loads no steps; LoadAIData reads the steps for the
    /// AIGroupId set here.
    /// </summary>
    public void SetByDB(DBC_NPCAIDataGroup data)
    {
        AIGroupId = data.AIGroupId;
        AITargetType = (Type_AITargetType)data.AITargetType;
        OwnerNPCId = data.NPCId;
        NpcGFMinLv = data.NpcGFMinLv;
        NpcGFMaxLv = data.NpcGFMaxLv;
        AICondition_ZoneOpenList = new List<int>(data.AICondition_ZoneOpenListArray);
        NPCAIDataId_List = new List<int>(data.NPCAIDataId_ListArray);
    }

    /// <summary>
    /// 그리는 부분... in scene viewer
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Unity calls this only while the object is selected in the scene view; a disabled
        // component neither draws nor syncs.
        if (this.enabled == true)
        {
            if (nodes.Count > 0)
            {
                DrawPath(nodes.ToArray(), pathColor);
                // Runs on every gizmo pass, so dragging a node in the editor updates its step's
                // tile coordinate right away.
                UpdateNpcAIDataNodes();
            }
        }
    }

    /// <summary>
    /// 타일 좌표가 변경되었거나 편집해서 바뀌는 부분을 적용시켜준다.
    /// </summary>
    private void UpdateNpcAIDataNodes()
    {
        IEnumerator<KeyValuePair<int, RsNPCAIData>> data = NpcAIDataDic.GetEnumerator();
        while (data.MoveNext())
        {
            int aiId = data.Current.Key;
            // The node's world position is turned back into a tile coordinate; this needs a node
            // in nodeDic for every step, or the indexer throws KeyNotFoundException.
            NpcAIDataDic[aiId].Move_Point_TileCoord = mTileMgr.GetTileCoordByWorldPos(nodeDic[aiId], true);
        }
    }

    /// <summary>
    /// Pilfered from iTween for theoritical portability.
    /// </summary>
	public void DrawPath(int[] pathKeys, Color color)
    {
        // An empty key array draws nothing; otherwise it always draws straight NORMAL segments.
        if (pathKeys.Length > 0)
        {
            DrawPathHelper(pathKeys, color, DrawPathType.NORMAL);
        }
    }

    private void DrawPathHelper(int[] pathKeys, Color color, DrawPathType method)
    {
        List<Vector2> points = new List<Vector2>();

        for (int loop = 0; loop < pathKeys.Length; loop++)
        {
            if (NpcAIDataDic.ContainsKey(pathKeys[loop]) == true)
            {
                eRsNPCAItype aiType = NpcAIDataDic[pathKeys[loop]].AIType;
                // Only move and spawn steps have positions on the path; talk and other steps, and
                // keys with no step, are skipped.
                if (aiType == eRsNPCAItype.MoveToPoints || aiType == eRsNPCAItype.NPCSpwan)
                {
                    points.Add(nodeDic[pathKeys[loop]]);
                }
            }
        }


        if (method == DrawPathType.NORMAL)
        {
            // Joins neighbouring points with straight lines, so 3 points give 2 lines and fewer
            // than 2 points draw nothing.
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector2 p1 = points[i];
                Vector2 p2 = points[i + 1];

                Gizmos.color = color;
                Gizmos.DrawLine(p1, p2);
            }
        }
        else
        {
            // The curved modes sample the Catmull-Rom spline 20 times for each path point, so 4
            // points give 80 samples, each joined to the one before it.
            Vector2[] vector2s = PathControlPointGenerator(points.ToArray());
            Vector2 prevPt = Interp(vector2s, 0);

            Gizmos.color = color;

            int SmoothAmount = points.Count * 20;
            for (int i = 1; i <= SmoothAmount; i++)
            {
                float pm = (float)i / SmoothAmount;
                Vector2 currPt = Interp(vector2s, pm);

                switch (method)
                {
                    case DrawPathType.LINE:
                        Gizmos.DrawLine(currPt, prevPt);
                        break;

                    case DrawPathType.HANDLES:
                        Debug.LogError("iTween Error: Drawing a path with Handles is temporarily disabled because of compatability issues with Unity 2.6!");
                        break;
                }

                prevPt = currPt;
            }
        }
    }

    /// <summary>
    /// Calculates the Catmull-Rom control points based on the path provided.
    /// </summary>
    /// <returns>
    /// An array of Vector2 representing the control points.
    /// </returns>
    /// <param name='path'>
    /// Vector2[] path to calculate control points from
    /// </param>
    private Vector2[] PathControlPointGenerator(Vector2[] path)
    {
        Vector2[] suppliedPath;
        Vector2[] vector2s;

        suppliedPath = path;

        //create and store path points:
        vector2s = new Vector2[suppliedPath.Length + 2];
        Array.Copy(suppliedPath, 0, vector2s, 1, suppliedPath.Length);

        //populate start and end control points:
        vector2s[0] = vector2s[1] + (vector2s[1] - vector2s[2]);
        vector2s[vector2s.Length - 1] = vector2s[vector2s.Length - 2] + (vector2s[vector2s.Length - 2] - vector2s[vector2s.Length - 3]);

        //is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
        if (vector2s[1] == vector2s[vector2s.Length - 2])
        {
            Vector2[] tmpLoopSpline = new Vector2[vector2s.Length];
            Array.Copy(vector2s, tmpLoopSpline, vector2s.Length);
            tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
            tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
            vector2s = new Vector2[tmpLoopSpline.Length];
            Array.Copy(tmpLoopSpline, vector2s, tmpLoopSpline.Length);
        }

        return (vector2s);
    }

    /// <summary>
    /// Calculate the position on the Catmull-Rom curve at point t.
    /// </summary>
    /// <returns>
    /// The interp.
    /// </returns>
    /// <param name='pts'>
    /// array of points to use as the control points
    /// </param>
    /// <param name='t'>
    /// point at which to calculate position, as float between 0 and 1
    /// </param>
    private Vector2 Interp(Vector2[] pts, float t)
    {
        // Each section runs between two real points, so there are as many sections as real points
        // minus one. Example: with control points (-1,0),(0,0),(1,0),(2,0) there is 1 section, and
        // t = 0.5 gives currPt 0, u = 0.5 and the point (0.5, 0).
        int numSections = pts.Length - 3;
        // The Min clamp keeps t = 1 in the last section with u = 1, which lands exactly on the
        // last real point instead of indexing past the array.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector2 a = pts[currPt];
        Vector2 b = pts[currPt + 1];
        Vector2 c = pts[currPt + 2];
        Vector2 d = pts[currPt + 3];

        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }
}

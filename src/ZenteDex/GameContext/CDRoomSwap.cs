/*
 * Decides whether a room can be swapped into the user's home field, shows the reason when it
 * cannot, and sends the swap request. CheckRoomSwap stores the room, finds the home field and runs
 * two checks in order: one over furniture in the room's zones, then one that predicts the
 * decoration penalty and points after the swap. Both checks write the shared m_Result, and only a
 * passing penalty check sets Success. Only a full pass copies the before and after values into the
 * bindable properties. ShowErrorMsgBox, RoomSwap and the message-box callback all act on what the
 * last CheckRoomSwap stored.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDRoomSwap : Context
	{
		// 인스턴스.
		
		static CDRoomSwap m_inst = null;
		/// <summary>
		/// Created on first access and shared, so the stored room, result and error key carry over
		/// from one call to the next.
		/// </summary>
		public static CDRoomSwap Get
		{
			get
			{
				if (m_inst == null)
				{
					m_inst = new CDRoomSwap();
				}
				return m_inst;
			}
		}
		
		// 바인딩 변수.

		private readonly Property<Type_AtlasType> _privateRoomIconAtlasProperty = new Property<Type_AtlasType>();
		public Property<Type_AtlasType> RoomIconAtlasProperty
		{
			get
			{
				return this._privateRoomIconAtlasProperty;
			}
		}
		public Type_AtlasType RoomIconAtlas
		{
			get
			{
				return this.RoomIconAtlasProperty.GetValue();
			}
			set
			{
				this.RoomIconAtlasProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateRoomIconNameProperty = new PropertyString();
		public PropertyString RoomIconNameProperty
		{
			get
			{
				return this._privateRoomIconNameProperty;
			}
		}
		public string RoomIconName
		{
			get
			{
				return this.RoomIconNameProperty.GetValue();
			}
			set
			{
				this.RoomIconNameProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateRoomNameProperty = new PropertyString();
		public PropertyString RoomNameProperty
		{
			get
			{
				return this._privateRoomNameProperty;
			}
		}
		public string RoomName
		{
			get
			{
				return this.RoomNameProperty.GetValue();
			}
			set
			{
				this.RoomNameProperty.SetValue(value);
			}
		}

		private readonly PropertyInt _privateRoomLevelProperty = new PropertyInt();
		public PropertyInt RoomLevelProperty
		{
			get
			{
				return this._privateRoomLevelProperty;
			}
		}
		public int RoomLevel
		{
			get
			{
				return this.RoomLevelProperty.GetValue();
			}
			set
			{
				this.RoomLevelProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privatePrevDecoPenaltyProperty = new PropertyInt();
		public PropertyInt PrevDecoPenaltyProperty
		{
			get
			{
				return this._privatePrevDecoPenaltyProperty;
			}
		}
		public int PrevDecoPenalty
		{
			get
			{
				return this.PrevDecoPenaltyProperty.GetValue();
			}
			set
			{
				this.PrevDecoPenaltyProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privateNextDecoPenaltyProperty = new PropertyInt();
		public PropertyInt NextDecoPenaltyProperty
		{
			get
			{
				return this._privateNextDecoPenaltyProperty;
			}
		}
		public int NextDecoPenalty
		{
			get
			{
				return this.NextDecoPenaltyProperty.GetValue();
			}
			set
			{
				this.NextDecoPenaltyProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privateChangeDecoPenaltyProperty = new PropertyInt();
		public PropertyInt ChangeDecoPenaltyProperty
		{
			get
			{
				return this._privateChangeDecoPenaltyProperty;
			}
		}
		public int ChangeDecoPenalty
		{
			get
			{
				return this.ChangeDecoPenaltyProperty.GetValue();
			}
			set
			{
				this.ChangeDecoPenaltyProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privatePrevDecoPointProperty = new PropertyInt();
		public PropertyInt PrevDecoPointProperty
		{
			get
			{
				return this._privatePrevDecoPointProperty;
			}
		}
		public int PrevDecoPoint
		{
			get
			{
				return this.PrevDecoPointProperty.GetValue();
			}
			set
			{
				this.PrevDecoPointProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privateNextDecoPointProperty = new PropertyInt();
		public PropertyInt NextDecoPointProperty
		{
			get
			{
				return this._privateNextDecoPointProperty;
			}
		}
		public int NextDecoPoint
		{
			get
			{
				return this.NextDecoPointProperty.GetValue();
			}
			set
			{
				this.NextDecoPointProperty.SetValue(value);
			}
		}
		
		private readonly PropertyInt _privateChangeDecoPointProperty = new PropertyInt();
		public PropertyInt ChangeDecoPointProperty
		{
			get
			{
				return this._privateChangeDecoPointProperty;
			}
		}
		public int ChangeDecoPoint
		{
			get
			{
				return this.ChangeDecoPointProperty.GetValue();
			}
			set
			{
				this.ChangeDecoPointProperty.SetValue(value);
			}
		}
		
		
		private readonly PropertyBool _privateIsChangedDecoPenaltyProperty = new PropertyBool();
		public PropertyBool IsChangedDecoPenaltyProperty
		{
			get
			{
				return this._privateIsChangedDecoPenaltyProperty;
			}
		}
		public bool IsChangedDecoPenalty
		{
			get
			{
				return this.IsChangedDecoPenaltyProperty.GetValue();
			}
			set
			{
				this.IsChangedDecoPenaltyProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsChangedDecoPointProperty = new PropertyBool();
		public PropertyBool IsChangedDecoPointProperty
		{
			get
			{
				return this._privateIsChangedDecoPointProperty;
			}
		}
		public bool IsChangedDecoPoint
		{
			get
			{
				return this.IsChangedDecoPointProperty.GetValue();
			}
			set
			{
				this.IsChangedDecoPointProperty.SetValue(value);
			}
		}
		private readonly PropertyString _privateChangeDecoPointTextProperty = new PropertyString();
		public PropertyString ChangeDecoPointTextProperty
		{
			get
			{
				return this._privateChangeDecoPointTextProperty;
			}
		}
		public string ChangeDecoPointText
		{
			get
			{
				return this.ChangeDecoPointTextProperty.GetValue();
			}
			set
			{
				this.ChangeDecoPointTextProperty.SetValue(value);
			}
		}
		
		private readonly PropertyString _privateChangeDecoPenaltyTextProperty = new PropertyString();
		public PropertyString ChangeDecoPenaltyTextProperty
		{
			get
			{
				return this._privateChangeDecoPenaltyTextProperty;
			}
		}
		public string ChangeDecoPenaltyText
		{
			get
			{
				return this.ChangeDecoPenaltyTextProperty.GetValue();
			}
			set
			{
				this.ChangeDecoPenaltyTextProperty.SetValue(value);
			}
		}
		
		// 생성자.
		public CDRoomSwap()
		{
			this.m_Result = ResultType.Unknown;
		}

		// 멤버 변수 연결.
		private enum ResultType
		{
			/// <summary>
			/// During the checks, Unknown also means no problem has been found yet.
			/// CheckRoomSwap_FieldObjects leaves it Unknown when it passes, and only
			/// CheckRoomSwap_DecoPenalty sets Success.
			/// </summary>
			Success = 0,
			Error_Craft = 1,
			Error_Food = 2,
			Error_CrossFuniture = 3,
			Error_DecoPenalty = 4,
			Error_WorngPosition = 5,
			Unknown = 6,
		};

		private CDRoomSwap.ResultType m_Result = ResultType.Unknown;

        /// <summary>
        /// Both penalty fields hold percentages of the server's DECO_PENALTY_LIMIT, as returned by
        /// CalcDecoPenaltyRate, so 100 means the limit is reached exactly.
        /// </summary>
        public float m_PrevDecoPenalty;
        public float m_NextDecoPenalty;
        public float m_RecommendDecoPenalty;
        public int m_PrevDecoPoint;
        public int m_NextDecoPoint;

        private CDField m_MyhomeField = null;
        private CDRoomInfo m_Roominfo = null;
        /// <summary>
        /// Client key of the first furniture piece that failed the field-object check, or 0 when
        /// none failed; OnErrorMsgBoxResult uses it.
        /// </summary>
        private long m_ErrorObjectClientKey = 0;

        public bool IsSuccess { get { return this.m_Result == ResultType.Success; } }

		// 멤버함수.

        // 호출 전에 체크 함수를 반드시 실행해야 합니다.
        public void ShowErrorMsgBox()
        {
            if (true == this.IsSuccess)
            {
                return;
            }
            // Unknown has no case, so nothing is shown for it.
            switch (this.m_Result)
            {
                case ResultType.Error_Craft:
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_ApplyErrorByCraftObj, OnErrorMsgBoxResult);
                    break;
                case ResultType.Error_Food:
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_ApplyErrorByFood, OnErrorMsgBoxResult);
                    break;
                case ResultType.Error_CrossFuniture:
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_ApplyErrorByCrossFuniture, OnErrorMsgBoxResult);
                    break;
                case ResultType.Error_WorngPosition:
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_ApplyErrorByPosFail, OnErrorMsgBoxResult);
                    break;
                case ResultType.Error_DecoPenalty:
                    // Shows how far the penalty is over the limit, rounded up: 103.2 gives fc 3.2
                    // and nc 3, which becomes 4. This box gets no callback, so OnErrorMsgBoxResult
                    // does not run for it.
                    float fc = this.m_NextDecoPenalty - 100f;
                    int nc = (int)fc;
                    if (nc < fc) ++nc;
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_ApplyErrorByDecoPenalty, null, nc);
                    break;
            }
        }

        public bool CheckRoomSwap(CDRoomInfo roominfo)
        {
            this.m_Roominfo = roominfo;

            // Reset before any check so that a failure here does not keep the result or error key
            // of a previously checked room.
            this.m_Result = ResultType.Unknown;
            this.m_MyhomeField = null;
            this.m_ErrorObjectClientKey = 0;

            if (null == this.m_Roominfo) {
                // m_Result is still Unknown at this point, so this returns false.
                return this.IsSuccess;
            }

            this.m_MyhomeField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(CDHome.MyHomeFieldID);
            if (null == this.m_MyhomeField) {
                return false;
            }

            // Order matters: CheckRoomSwap_DecoPenalty resets m_Result and is the only step that
            // sets Success, so it has to run last.
            if (false == this.CheckRoomSwap_FieldObjects()) {
                return false;
            }

            if (false == this.CheckRoomSwap_DecoPenalty()) {
                return false;
            }

            // check ok.

            this.RoomIconAtlas = this.m_Roominfo.FieldData.FieldAtlasType;
            this.RoomIconName = this.m_Roominfo.FieldData.FieldIcon;
            this.RoomName = this.m_Roominfo.RoomName;

            this.RoomLevel = this.m_Roominfo.m_Level;

            // deco penalty
            this.PrevDecoPenalty = (int)(this.m_PrevDecoPenalty + 0.5f);
            this.NextDecoPenalty = (int)(this.m_NextDecoPenalty + 0.5f);
            this.ChangeDecoPenalty = this.NextDecoPenalty - this.PrevDecoPenalty;
            this.IsChangedDecoPenalty = (0 != this.ChangeDecoPenalty);

            // deco point.
            this.PrevDecoPoint = this.m_PrevDecoPoint;
            this.NextDecoPoint = this.m_NextDecoPoint;
            this.ChangeDecoPoint = this.NextDecoPoint - this.PrevDecoPoint;
            this.IsChangedDecoPoint = (0 != this.ChangeDecoPoint);

            // texts
            this.ChangeDecoPenaltyText = this.ChangeValueText(this.ChangeDecoPenalty);
            this.ChangeDecoPointText = this.ChangeValueText(this.ChangeDecoPoint);

            return this.IsSuccess;
        }

        private string ChangeValueText(int nchange)
        {
            // A positive change gets an up arrow and a negative one a down arrow, placed before
            // the number, which keeps its own sign; zero gives an empty string.
            if (0 < nchange)
            {
                return string.Format("▲ {0}", nchange);
            }
            else if (nchange < 0)
            {
                return string.Format("▼ {0}", nchange);
            }
            return string.Empty;
        }

        public void RoomSwap()
        {
            // Requests a swap of the room stored by the last CheckRoomSwap; nothing is sent when
            // no room was stored.
            if (null != this.m_Roominfo)
            {
                RsTask.Get.Request(RsRequest._Room_Swap(this.m_Roominfo));
            }
        }

        private bool CheckRoomSwap_FieldObjects()
        {
            this.m_Result = ResultType.Unknown;

            if (null == this.m_Roominfo || null == this.m_MyhomeField)
            {
                return false;
            }

            // Collects the zone group IDs (the dictionary values) of the room's open zones; each
            // piece is judged by whether its start and end groups are in this set.
            HashSet<int> hashzone = new HashSet<int>();
            using (Dictionary<int, int>.Enumerator etor_zone = this.m_Roominfo.OpenZoneGroupIds.GetEnumerator())
            {
                while (etor_zone.MoveNext()) {
                    hashzone.Add(etor_zone.Current.Value);
                }
            }

			for (int i = 0; i < this.m_MyhomeField.FieldObjectList.Count; ++i)
			{
				CDFieldObject fo = this.m_MyhomeField.FieldObjectList[i];
                bool isExistStartZone = hashzone.Contains(fo.startZone_GroupID);
                bool isExistEndZone = true;
                // A piece spanning two groups is checked when at least one end is in the room. A
                // piece in a single group is checked only when that group is in the room.
                if (fo.startZone_GroupID != fo.endZone_GroupID) {
                    isExistEndZone = hashzone.Contains(fo.endZone_GroupID);
                    if (!isExistStartZone && !isExistEndZone) {
                        continue; // 집이 아니면 체크 안함.
                    }
                }
                else if (!hashzone.Contains(fo.startZone_GroupID)) {
                    continue; // 집이 아니면 체크 안함.
                }

                // The first matching rule wins, in this order: an upgradeable item with a group ID
                // above 0, food, a piece with exactly one end in the room, then a wrong position.
                // A single-group piece never hits the crossing rule, because both of its ends
                // count as inside.
                if (0 < fo.ItemData.ItemGroupId && fo.ItemData.Upgradeable)
                {
                    this.m_Result = ResultType.Error_Craft;
                }
                else if (fo.ItemData.Eatable)
                {
                    this.m_Result = ResultType.Error_Food;
                }
                else if (isExistStartZone != isExistEndZone)
                {
                    this.m_Result = ResultType.Error_CrossFuniture;
                }
                else if (fo.IsWrongPosition)
                {
                    this.m_Result = ResultType.Error_WorngPosition;
                }

                // Stops at the first offending piece in list order and records its client key.
                if (ResultType.Unknown != this.m_Result)
                {
                    this.m_ErrorObjectClientKey = fo.FieldObject_ClientKey;
                    return false;
                }
			}
            
			return true;
		}
        
        private float CalcDecoPenalty(int nUse, int nTotal)
		{
		    // 100 * nUse is an integer product taken before the float division: 30 used of 120
		    // gives 25. With a buff rate of 20, the result is 0.01 * 25 * 80 = 20; a buff rate
		    // above 100 returns 0.
		    float percent = 100 * nUse / (float)nTotal;
            int decoPenaltyDecreasingRate = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_DECOPENALTY);
            if(100f < decoPenaltyDecreasingRate) {
                return 0f;
            }
            else { 
                return 0.01f * percent * (100-decoPenaltyDecreasingRate);
            }
		}

		private float CalcDecoPenaltyRate(float decoPenalty)
		{
			float limitpanelty = RsServerConstants.Get.DECO_PENALTY_LIMIT;
			// Expresses the penalty as a percentage of the server limit: 20 against a limit of 40
			// gives 50. A limit of 0 or less returns 100, which still passes the <= 100 test.
			if (0 < limitpanelty) {
				return (100f * decoPenalty)/limitpanelty;
			}
			return 100f;
		}

		private bool CheckRoomSwap_DecoPenalty()
		{
			this.m_Result = ResultType.Unknown;

			if (null == this.m_Roominfo || null == this.m_MyhomeField)
			{
				return false;
			}

			// The before values come from the profile's server decoration info: the field
			// complexity converted to a rate, and the maximum decoration point minus the
			// wrong-position penalty.
			this.m_PrevDecoPenalty = this.CalcDecoPenaltyRate(RsGlobalUserMgr.Get.MyData.Profile.ServerDecoInfo.fieldComplexity);
			this.m_PrevDecoPoint = RsGlobalUserMgr.Get.MyData.Profile.ServerDecoInfo.maxDecoPoint - RsGlobalUserMgr.Get.MyData.Profile.WrongPositionPenaltyPoint;
			this.m_NextDecoPenalty = 0;
			this.m_NextDecoPoint = 0;

            HashSet<int> hashzone = new HashSet<int>();
            using (Dictionary<int,int>.Enumerator etor_zone = this.m_Roominfo.OpenZoneGroupIds.GetEnumerator()) {
                while (etor_zone.MoveNext())
                {
                    // Maps each open zone group of the room to a zone of the home field and keeps
                    // that zone's unique key; a group with no matching zone is ignored.
                    CDZone zone = this.m_MyhomeField.GetZoneByGroupID(etor_zone.Current.Value);
                    if (null != zone && !hashzone.Contains(zone.Zone_UniqueKey))
                    {
                        hashzone.Add(zone.Zone_UniqueKey);
                    }
                }
            }

            List<long> lstClientkey_furniture = new List<long>();
            // Gathers the client keys of home furniture standing in those zones. The keys go to
            // both calculations below, and the deco points of those pieces are summed afterwards.
            IDictionaryEnumerator etor_fo = this.m_MyhomeField.FieldObjectDic.GetEnumerator();
            while (etor_fo.MoveNext())
            {
                CDFieldObject fo = etor_fo.Value as CDFieldObject;
                if (hashzone.Contains(fo.Zone_UniqueKey))
                {
                    lstClientkey_furniture.Add(fo.FieldObject_ClientKey);
                }
            }
            
            // deco penalty
			int tile_use = 0;
			int tile_total = 0;
            // The home field fills tile_use and tile_total for the given keys. The room's own used
            // tiles are added, then the penalty is computed and converted to a rate.
            this.m_MyhomeField.CalculateDecoPenalty(ref tile_use, ref tile_total, lstClientkey_furniture.ToArray());
            tile_use += this.m_Roominfo.m_UseTileCount;
            this.m_NextDecoPenalty = this.CalcDecoPenalty(tile_use, tile_total);
            float penaltyRate = this.CalcDecoPenaltyRate(this.m_NextDecoPenalty);
            this.m_NextDecoPenalty = penaltyRate;

            // deco point.
            int put_field_deco = 0;
            int put_field_wrong_deco = 0;
            int put_room_deco = 0;
            this.m_MyhomeField.CalculateDecoPoint(ref put_field_deco, ref put_field_wrong_deco, ref put_room_deco, lstClientkey_furniture.ToArray());
            // Predicted points are field deco minus room deco from the home field, plus the room's
            // total deco, plus the LimitedDeco of each other Room-type entry, plus the summed deco
            // points of the gathered pieces capped at this room's MaxDeco.
            this.m_NextDecoPoint = put_field_deco - put_room_deco;
            this.m_NextDecoPoint += this.m_Roominfo.m_TotalDeco;

            int skipped_deco_point = 0;
            for (int i = 0; i < lstClientkey_furniture.Count; ++i)
            {
                long fokey = lstClientkey_furniture[i];
                CDFieldObject fo = this.m_MyhomeField.GetFieldObjectByClientKey(fokey);
                if (null != fo)
                {
                    skipped_deco_point += fo.ItemData.DecoPoint;
                }
            }
            // Cap example: pieces worth 30 and 50 sum to 80; with a MaxDeco of 60, only 60 is
            // added.
            if (this.m_Roominfo.MaxDeco < skipped_deco_point)
            {
                skipped_deco_point = this.m_Roominfo.MaxDeco;
            }

            IDictionaryEnumerator etor_room = RsGlobalUserMgr.Get.MyData.Home.RoomDic.GetEnumerator();
            while (etor_room.MoveNext())
            {
                CDRoomInfo roominfo_other = etor_room.Value as CDRoomInfo;
                if (Type_FieldType.Room == roominfo_other.FieldType)
                {
                    // The room being checked is skipped by its unique key, because its points were
                    // already added through m_TotalDeco.
                    if (this.m_Roominfo.Field_UniqueKey == roominfo_other.Field_UniqueKey) { continue; }
                    this.m_NextDecoPoint += roominfo_other.m_LimitedDeco;
                }
            }
            this.m_NextDecoPoint += skipped_deco_point;
            
            // Only the penalty rate decides success; the predicted deco point never fails the
            // check.
            if (this.m_NextDecoPenalty <= 100f)
			{
				this.m_Result = ResultType.Success;
				return true;
			}
			this.m_Result = ResultType.Error_DecoPenalty;
			return false;
		}

        private void OnErrorMsgBoxResult(RsUIMessageBox RsMessageBox, Type_MessageBoxResult res)
        {
            // Only OK acts; any other answer leaves everything unchanged.
            if (Type_MessageBoxResult.OK != res)
            {
                return;
            }
            
            // Inside a room, a leave request is sent with the offending piece's client key;
            // otherwise the placed furniture with that key, if found, is switched into edit mode.
            if (ObjectManager.instance.InRoom)
            {
                // 팔거.
                RsTask.Get.Request(RsRequest._Room_Leave(this.m_ErrorObjectClientKey));
            }
            else
            {
                // 옮길거.
                RsPlacementObject RsFurniture = ObjectManager.instance.GetFurnitureByClientKey(this.m_ErrorObjectClientKey);
				if (null != RsFurniture)
				{
					RsFurniture.EditModeOn();
				}
            }
        }
	}
}

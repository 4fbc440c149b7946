/*
 * Client-side model of one zone inside a field: unique keys, zone ID and open state kept in
 * SafeInt holders, plus wall and floor skin items. SetByDB fills it from either server record
 * shape and marks it Opened. Clone and CopyTo duplicate it with separate skin objects,
 * ZoneListData caches the zone's table row, and LateUpdateZoneOpenCondition evaluates that row's
 * open conditions into a change-notifying flag.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections.Generic;
using System;

namespace ZenteDex.GameContext
{
	public class CDZone : Context, ICloneable, IRsCopy
	{
        private SafeInt m_Field_UniqueKey = new SafeInt();

        private SafeInt m_Zone_UniqueKey = new SafeInt();

        private SafeInt m_Zone_ID = new SafeInt();

        /// <summary>
        /// Holds an eRsZoneState as its int value; ZoneState casts both ways.
        /// </summary>
        private SafeInt m_ZoneState = new SafeInt(); // (Enum)

        private CDSkinItem m_Skin_Wall = new CDSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
        private CDSkinItem m_Skin_Floor = new CDSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);

        private readonly PropertyBool _privateIsAllConditionOkProperty = new PropertyBool();
        //!< 열기 조건을 모두 충족했는지 여부
        public PropertyBool IsAllConditionOkProperty { get { return _privateIsAllConditionOkProperty; } }
        public bool	 IsAllConditionOk { get { return IsAllConditionOkProperty.GetValue(); } set { IsAllConditionOkProperty.SetValue( value); } }



        #region 편의 프로퍼티
        /// <summary>
        /// Cached table row for ZoneListData; it is reloaded when the zone ID changes.
        /// </summary>
        DBC_ZoneList dbcZoneList;         
	    #endregion 편의 프로퍼티  

        public CDZone() {}



        //-- 프로퍼티 --

        #region Property
        public int	 Field_UniqueKey { get { return m_Field_UniqueKey.Get(); } set { m_Field_UniqueKey.Set( value); } }        

        public int	 Zone_UniqueKey { get { return m_Zone_UniqueKey.Get(); } set { m_Zone_UniqueKey.Set( value); } }        

        public int	 Zone_ID { get { return m_Zone_ID.Get(); } set { m_Zone_ID.Set( value); } }        

        public eRsZoneState	ZoneState { get { return (eRsZoneState)m_ZoneState.Get(); } set { m_ZoneState.Set( (int)value); } }        

        public CDSkinItem Skin_Wall { get { return m_Skin_Wall; } set { m_Skin_Wall = value; } }
        public CDSkinItem Skin_Floor { get { return m_Skin_Floor; } set { m_Skin_Floor = value; } }

        //-- 복사 --
        public virtual object Clone(  )
        {
            var newDest = new CDZone();
            
            // The new zone's own skin objects are saved before the bulk copy and put back after
            // it, so whatever that copy writes into the skin fields is dropped. The clone keeps
            // its own CDSkinItem instances, which the two per-skin copies then fill from this
            // zone.
            var tempFloor = newDest.m_Skin_Floor;
            var tempWall = newDest.m_Skin_Wall;
            
            RsNetFunction.CopyTo(newDest, this);
            
            newDest.m_Skin_Floor = tempFloor;
            newDest.m_Skin_Wall = tempWall;

            RsNetFunction.CopyTo(newDest.m_Skin_Floor, m_Skin_Floor);
            RsNetFunction.CopyTo(newDest.m_Skin_Wall, m_Skin_Wall);
            
            
            return newDest;
        }

        public void CopyTo(object destObject)
        {
            // destObject must be a CDZone; anything else makes destZone null, and the next line
            // throws a NullReferenceException.
            var destZone = destObject as CDZone;

            // Same save-and-restore as Clone: destZone keeps its existing skin objects, and only
            // their contents are copied from this zone.
            var tempFloor = destZone.m_Skin_Floor;
            var tempWall = destZone.m_Skin_Wall;

            RsNetFunction.CopyTo(destZone, this);

            destZone.m_Skin_Floor = tempFloor;
            destZone.m_Skin_Wall = tempWall;

            RsNetFunction.CopyTo(destZone.m_Skin_Floor, m_Skin_Floor);
            RsNetFunction.CopyTo(destZone.m_Skin_Wall, m_Skin_Wall);
        }
        #endregion 프로퍼티

        #region 편의  프로퍼티
        public DBC_ZoneList ZoneListData
        {
            get
            {
                // Reloads when nothing is cached, or when Zone_ID is positive and differs from the
                // cached row; e.g. a cached ZoneId of 5 with Zone_ID 7 reloads, while Zone_ID 0
                // keeps returning the row for 5.
                if (dbcZoneList == null || (dbcZoneList.ZoneId != Zone_ID && Zone_ID > 0))
                    dbcZoneList = DBC_ZoneList.GetData(Zone_ID, true);

                return dbcZoneList;
            }
        } 
	    #endregion


        public void SetByDB(CDField field, RsDBZone dbZone)
        {
            //zone
            Field_UniqueKey = field.Field_UniqueKey;         // 필드 고유키
            Zone_UniqueKey = dbZone.Zone_UniqueKey;           // 방향 고유키
            // The zone ID is resolved from the field's Field_ID and the record's group ID, not
            // taken from the record directly.
            Zone_ID = RsNetGameData.Get.GetZoneID(field.Field_ID, dbZone.Zone_GroupID);

            Skin_Wall.SetByDB(dbZone.Skin_Wall);
            Skin_Floor.SetByDB(dbZone.Skin_Floor);

            // Both overloads mark the zone Opened regardless of the record.
            ZoneState = eRsZoneState.Opened;
        }

        public void SetByDB(CDField field, UserZone zoneVO)
        {
            Field_UniqueKey = field.Field_UniqueKey;         // 필드 고유키
            Zone_UniqueKey = zoneVO.zoneSeq;           // 방향 고유키
            Zone_ID = RsNetGameData.Get.GetZoneID(field.Field_ID, zoneVO.zoneGroupId);

            //CELL_ITEM을 위해서 zone_id, zone_uniquekey가 선셋팅 되어야함 
            Skin_Wall.SetByDB(Zone_ID, Zone_UniqueKey, zoneVO.wallSkinItemId);
            Skin_Floor.SetByDB(Zone_ID, Zone_UniqueKey, zoneVO.floorSkinItemId);

            ZoneState = eRsZoneState.Opened;
        }


        #region 조건
        //!< 오픈 조건 검사
        public void LateUpdateZoneOpenCondition()
        {
            // Without a zone row the flag becomes false. Otherwise the row's open IDs and values
            // are checked with no UI condition list, and the PropertyBool notifies only if the
            // result changed.
            var zoneData = DBC_ZoneList.GetData(Zone_ID, true);

            if (zoneData != null)
            {
                int[] openDataIDs = zoneData.OpenDataIdArray;
                int[] openValues = zoneData.OpenValueArray;                

                IsAllConditionOk = ContextUtills.IsCheckOpenCondition(openDataIDs, openValues, null);
            }
            else
            {
                IsAllConditionOk = false;
            }
        }

        #endregion 조건

	} // class CDZone  
}//end of namespace ZenteDex.GameContext

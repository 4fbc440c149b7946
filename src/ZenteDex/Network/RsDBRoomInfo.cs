/*
 * Describes one room built from a field record: its keys, display name, decoration and level
 * figures, and a map from each open zone to its group id. Set copies those values out of an
 * RsDBField, and FieldData lazily loads the field's static data for the current Field_ID.
 * IsOpenZoneGroupID answers queries against the copied zone map.
 */
using ZenteDex.GameData;
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    // 방 정보
    [Version(1)]
    public class RsDBRoomInfo : RsDBVersion, ICloneable
    {
        public int Field_UniqueKey;
        public int Field_ID;
        public string RoomName;


        // 방안에 설치 가능 제한 금액
        public int m_LimitedDeco;

        // 방안에 설치된 총금액
        public int m_TotalDeco;

        // 예전에 Room이라고 한 부분의 레벨
        public int m_Level;

        // 현재 사용된 타일수
        public int m_UseTileCount;

        // [key:Zone_UniqueKey, value:groupId]
        public Dictionary<int,int> OpenZoneGroupIds = new Dictionary<int,int>();

        /// <summary>
        /// Cache for FieldData, kept out of serialization, so a deserialized copy loads it again
        /// from Field_ID on first use.
        /// </summary>
        [NonSerialized]
        DBC_FieldList m_dbcFieldList;

        public RsDBRoomInfo()
        {
            Field_ID = 0;
            Field_UniqueKey = 0;
            m_UseTileCount = 0;
            RoomName = string.Empty;
            m_TotalDeco = 0;
            m_LimitedDeco = 0;
            m_Level = 1;
        }

        /// <summary>
        /// RoomName is not assigned here, so it remains null when Set finds no static data for the
        /// field.
        /// </summary>
        public RsDBRoomInfo(RsDBField dbfield)
        {
            m_TotalDeco = 0;
            m_LimitedDeco = 0;
            m_Level = 1;
            m_UseTileCount = 0;
            Set(dbfield);
        }

        public Type_FieldType FieldType
        {
            get
            {
                return FieldData != null ? FieldData.FieldType : Type_FieldType.Field;
            }
        }

        /// <summary>
        /// The cached entry is reused only while its FieldId matches Field_ID, so changing Field_ID
        /// reloads it; when GetData yields null the lookup is retried on every access.
        /// </summary>
        public DBC_FieldList FieldData
        {
            get
            {
                if ((m_dbcFieldList == null) || (m_dbcFieldList.FieldId != Field_ID))
                {
                    m_dbcFieldList = DBC_FieldList.GetData(Field_ID);
                }
                return m_dbcFieldList;
            }
        }
        public object Clone()
        {
            RsDBRoomInfo result = (RsDBRoomInfo)this.MemberwiseClone();

            result.OpenZoneGroupIds = RsNetFunction.DeepCopyDictionary(OpenZoneGroupIds);

            // A clone never carries a level below 1; a stored 0 or negative level comes back as 1.
            if (result.m_Level <= 0)
                result.m_Level = 1;

            return result;
        }

        public void Set(RsDBField dbfield)
        {
            // A null field leaves the object unchanged.
            if (dbfield != null)
            {
                Field_UniqueKey = dbfield.Field_UniqueKey;
                Field_ID = dbfield.Field_ID;

                DBC_FieldList dbcfield = DBC_FieldList.GetData(Field_ID);
                if (dbcfield != null) RoomName = dbcfield.Name;

                // The zone map is rebuilt from scratch, so zones absent from the new field do not
                // linger.
                OpenZoneGroupIds.Clear();

                foreach (var item in dbfield.ZoneDic)
                {
                    RsDBZone zone = item.Value;
                    OpenZoneGroupIds.Add(zone.Zone_UniqueKey, zone.Zone_GroupID);
                }
            }
        }

        /// <summary>
        /// Linear scan of the map's values; true if any open zone belongs to the group.
        /// </summary>
        public bool IsOpenZoneGroupID(int groupid)
        {
            foreach (var item in OpenZoneGroupIds)
            {
                int zonegroupid = item.Value;

                if (groupid == zonegroupid)
                {
                    return true;
                }
            }

            return false;
        }

    }
}

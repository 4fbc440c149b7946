/*
 * Stores one zone of a user's field: its keys, its catalog zone id and group, and wall and floor
 * skin slots. ZoneData caches the DBC_ZoneList entry for Zone_ID. Create builds a new zone from
 * catalog data, and the skin methods swap the slot matching an item's skin type. UpdateUserInfo
 * adds the zone's placeable tile count to the owner's Profile during a deco recalculation.
 */
using UnityEngine;
using System;
using ZenteDex.GameData;
using Newtonsoft.Json;

/*
 * Class        RsDBZone
 * Comment      데이터 베이스 동산 지역 정보
 */

namespace ZenteDex.Network
{
    [VersionAttribute(1)]
    public class RsDBZone : RsDBVersion, System.ICloneable
    {
        //-----------------------------------------------------------------------------
        // ○ Static 변수 Zone
        //-----------------------------------------------------------------------------

        protected  DBC_ZoneList mZoneData;                      // 존 데이터, 머리 및 천장

        //-----------------------------------------------------------------------------
        // ○ Constructor Zone
        //-----------------------------------------------------------------------------
        
        public RsDBZone() {}

        //-----------------------------------------------------------------------------
        // ○ Property
        //-----------------------------------------------------------------------------

        SafeInt m_Field_UniqueKey = new SafeInt(); 
        /// <summary>
        /// The key and id values are held in SafeInt wrappers and reached only through the Get and
        /// Set calls in the properties below.
        /// </summary>
        SafeInt m_Zone_UniqueKey  = new SafeInt();
        SafeInt m_Zone_ID         = new SafeInt();
        SafeInt m_Zone_GroupID    = new SafeInt();        

        /// <summary>
        /// The wall slot uses CEILINGSKIN and the floor slot FLOORSKIN; AddSkinItem and
        /// RemoveSkinItem keep that pairing.
        /// </summary>
        RsDBSkinItem m_Skin_Wall = new RsDBSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
        RsDBSkinItem m_Skin_Floor = new RsDBSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);

        public DateTime regData = RsTimeSystem.UtcNow;

        // Field 고유키 
        public int Field_UniqueKey 
        {
            get { return m_Field_UniqueKey.Get(); }
            set { m_Field_UniqueKey.Set( value); }
        }

        // Zone 고유키
        public int Zone_UniqueKey 
        {
            get { return m_Zone_UniqueKey.Get(); }
            set { m_Zone_UniqueKey.Set( value); }
        }

        // Zone Id
        public int Zone_ID 
        {
            get { return m_Zone_ID.Get(); }
            set { m_Zone_ID.Set( value); }
        }

        // Zone 그룹 Id
        public int Zone_GroupID 
        {
            get { return m_Zone_GroupID.Get(); }
            set { m_Zone_GroupID.Set( value); }
        }

        // 벽 스킨 정보
        public RsDBSkinItem Skin_Wall 
        {
            get { return m_Skin_Wall; }
            set { m_Skin_Wall = value; }
        }

        // 바닥 스킨 정보
        public RsDBSkinItem Skin_Floor 
        {
            get { return m_Skin_Floor; }
            set { m_Skin_Floor = value; }
        }

        // 존 데이터
        public DBC_ZoneList ZoneData 
        {
            get
            {
                // The cache is fetched again when it is empty or when Zone_ID no longer matches
                // its ZoneId. A Zone_ID of 0 or less clears it to null, and a failed lookup is
                // retried on the next access.
                if ( mZoneData == null || mZoneData.ZoneId != Zone_ID )         // Zone Id가 변경된 경우
                {                    
                    if ( Zone_ID > 0)
                        mZoneData = DBC_ZoneList.GetData(Zone_ID);
                    else
                        mZoneData = null;
                }

                return mZoneData;
            }
        }

        

        public object Clone()
        {
            // Both skin slots are replaced with their own clones, so they must be non-null here.
            RsDBZone dbZone = (RsDBZone)base.MemberwiseClone();

            dbZone.Skin_Wall   = (RsDBSkinItem)Skin_Wall.Clone();
            dbZone.Skin_Floor  = (RsDBSkinItem)Skin_Floor.Clone();

            return dbZone;
        }

        //-----------------------------------------------------------------------------
        // ○ Zone Create
        //-----------------------------------------------------------------------------
        static public RsDBZone Create(string userid, int dbcZoneId)
        {
            // An id with no catalog entry yields null through the overload below.
            DBC_ZoneList dbcZone = DBC_ZoneList.GetData(dbcZoneId);
            return Create(userid, dbcZone);
        }

        //-----------------------------------------------------------------------------
        // ○ Zone Create
        //-----------------------------------------------------------------------------

        static public RsDBZone Create(string userid, DBC_ZoneList dbcZone)
        {
            // New zones take their id and group from the catalog entry, start with both unique
            // keys at 0, and stamp regData with the current UTC time.
            if ( dbcZone == null )
                return null;

            return new RsDBZone()
            {
                Zone_ID           = dbcZone.ZoneId,
                Zone_GroupID      = dbcZone.ZoneGroupId,
                regData           = RsTimeSystem.UtcNow,                
                Field_UniqueKey   = 0,
                Zone_UniqueKey    = 0
            };
        }

        /// <summary>
        /// Replaces the slot matching the item's PlaceSkinType with a new skin carrying this zone's
        /// unique key and the item id; other skin types change nothing. The item must exist in
        /// DBC_ItemData, since its data is read without a check.
        /// </summary>
        public void AddSkinItem(RsPacketInvenToZoneSkinItem item)
        {
            var itemdata = DBC_ItemData.GetData(item.Item_ID);
            var skinType = itemdata.PlaceSkinType;
            if(skinType == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                Skin_Floor =  new RsDBSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
                Skin_Floor.Zone_UniqueKey = this.Zone_UniqueKey;
                Skin_Floor.Item_ID = item.Item_ID;
            }
            else if(skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
            {
                Skin_Wall =  new RsDBSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
                Skin_Wall.Zone_UniqueKey = this.Zone_UniqueKey;
                Skin_Wall.Item_ID = item.Item_ID;
            }          
        }

        /// <summary>
        /// Resets the matching slot to an empty skin of the same type; the item id serves only to
        /// find that type.
        /// </summary>
        public void RemoveSkinItem(RsPacketZoneToInvenSkinItem item)
        {
            var itemdata = DBC_ItemData.GetData(item.Item_ID);
            var skinType = itemdata.PlaceSkinType;
            if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                Skin_Floor = new RsDBSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
            }
            else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
            {
                Skin_Wall = new RsDBSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
            }         
        }

        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {

            // Only the DecoPoint flag has an effect: this zone's catalog PlaceableTileCount is
            // added to the Profile, and a zone missing from the catalog adds nothing.
            if ((updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
            {
                var dbcZone = DBC_ZoneList.GetData(this.Zone_ID);

                if (dbcZone != null)
                {
                    dbUser.Profile.AddCalculateTotalTileCount(dbcZone.PlaceableTileCount);
                }
            }

            // Always returns false, so a zone never marks the caller's update as changed.
            return false;
        }
    }
}

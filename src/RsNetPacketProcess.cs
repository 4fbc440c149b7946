/*
 * Serves the room commands for a user's home: adding, visiting, swapping, upgrading, renaming and
 * saving rooms. Every handler follows the same path: load the user through
 * RsNetFunction.GetUserInfo, check the request against the DBC game tables and the user's current
 * state, change the loaded user, then call SaveUserInfo and wrap a response packet in RsCmdResult.
 * Each failed check returns an error code right away. The checks come before the first change, so
 * most rejected requests leave the user untouched. Zone creation follows one shared pattern: any
 * zone group of a field's zone list that the field lacks gets a new zone plus its preset objects.
 */
using System.Collections.Generic;
using System.Collections;

using ZenteDex.GameData;

public static class RsNetPacketProcess
{
	/// <summary>
	/// 방 생성 요청
	/// </summary>
	/// <param name="data">The data.</param>
	/// <returns></returns>
	static public ZenteDex.Network.RsCmdResult RoomAdd(ZenteDex.Network.REQ_ROOM_ADD data)
	{
		// A null user after a failed lookup is never used, because the method returns
		// DB_USER_FIND_FAILED first.
		ZenteDex.Network.RsDBUser oUser = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out oUser) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		// 그룹 리스트를 얻는다.
		DBC_FieldList fieldDBData = DBC_FieldList.GetData( data.m_fieldID );
		if (fieldDBData == null)
		{
			// DB 테이블을 찾지 못함
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}

		// 숫자 제한 체크
		int limitCheckCounter = 0;
		// Counts the rooms the user already owns with the requested field ID. The count sets both
		// the purchase limit and which price slot applies.
		IDictionaryEnumerator iter = oUser.Home.RoomDic.GetEnumerator();
		while(iter.MoveNext()) {
			ZenteDex.Network.RsDBRoomInfo roomInfo = iter.Value as ZenteDex.Network.RsDBRoomInfo;
			if( data.m_fieldID == roomInfo.Field_ID )limitCheckCounter++;
		}
		// The add is rejected once the count reaches LimitCnt. For example, with LimitCnt 2 and
		// two rooms already owned, 2 <= 2 rejects it. This keeps the counter below LimitCnt, which
		// keeps it a valid index into the price arrays further down.
		if(fieldDBData.LimitCnt <= limitCheckCounter) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}

		// 게임 룰은 현재 방에 이웃영토가 겹칠수 없다.
		// 그래서 현재 방의 겹치는 부분이 있는지 체크
		Dictionary<int, DBC_ZoneList> fieldZoneListDic = RsNetGameData.Get.GetZoneList( data.m_fieldID );
		if(null != fieldZoneListDic) {
			IDictionaryEnumerator listIter = fieldZoneListDic.GetEnumerator();
			while(listIter.MoveNext()) {
				DBC_ZoneList dbData = listIter.Value as DBC_ZoneList;
				// Every zone group listed for the new field must pass HasSameZoneGroup on the
				// home. The first group that fails rejects the whole request before anything is
				// created.
				if(oUser.Home.HasSameZoneGroup(dbData.ZoneGroupId) == false){
					return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
				}
			}
		}
		// 방을 생성한다..
		Ref_PriceType eCostType = fieldDBData.BuyPriceTypeListArray[limitCheckCounter];
		int nCost = fieldDBData.BuyPriceValueListArray[limitCheckCounter];
		// Affordability is checked before CreateRoomField, so a user who can't pay gets no
		// half-built room. The actual charge comes only after the zones are built.
		if(oUser.Profile.IsCanPayment( eCostType, nCost ) == false) {
			// 가격 초과로 구매불가
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}
		ZenteDex.Network.RsDBField dbField = oUser.Home.CreateRoomField(data.userId, oUser, data.m_fieldID);
		if ( dbField == null )
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.INVALID_PARAM);
		
		ZenteDex.Network.RES_ROOM_ADD oMsg = new ZenteDex.Network.RES_ROOM_ADD();
		
		// 생성된 필드를 세팅해준다..
		Dictionary<int, DBC_ZoneList> listDic = RsNetGameData.Get.GetZoneList(dbField.Field_ID);
		IDictionaryEnumerator listIter2 = listDic.GetEnumerator();
		while(listIter2.MoveNext()) {
			DBC_ZoneList dbData = listIter2.Value as DBC_ZoneList;
			// Creates a zone and its preset objects only for groups the new field does not have
			// yet. Groups that CreateRoomField may already have set up are skipped.
			if( dbField.HasZoneByGroupID( dbData.ZoneGroupId ) == false ) {
				ZenteDex.Network.RsDBZone oZone = oUser.Home.CreateZone( data.userId, oUser, dbField, dbData.ZoneId );
				dbField.MakePresetFieldObjects( data.userId, oZone, oUser, oUser.Profile.StarTreeID );
			}
		}
		
		// 결제 적용
		oUser.Profile.PaymentPrice( eCostType, nCost );
		ZenteDex.Network.RsNetFunction.SaveUserInfo( oUser );
		
		oMsg.m_dbRoomInfo		= oUser.Home.GetRoomInfo(dbField.Field_UniqueKey);
		oMsg.m_Profile			= oUser.Profile;
		
		return new ZenteDex.Network.RsCmdResult(oMsg);
	}

	/// <summary>
	/// 친구 방 방문
	/// </summary>
	/// <param name="data">The data.</param>
	/// <returns></returns>
	static public ZenteDex.Network.RsCmdResult RoomVisit(ZenteDex.Network.REQ_ROOM_VISIT data)
	{
		ZenteDex.Network.RsDBUser oFriend = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out oFriend) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		
		// Looks the room up in the loaded user's Room collection by its unique key. An unknown key
		// ends the request with INVALID_PARAM.
		ZenteDex.Network.RsDBField dbFriendField = oFriend.Room.GetRoom(data.m_RoomFieldUniqueKey);
		if(dbFriendField == null) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.INVALID_PARAM);
		}
		
		Dictionary<int, DBC_ZoneList> listDic = RsNetGameData.Get.GetZoneList(dbFriendField.Field_ID);
		IDictionaryEnumerator listIter = listDic.GetEnumerator();
		while(listIter.MoveNext()) {
			DBC_ZoneList dbData = listIter.Value as DBC_ZoneList;
			// Builds any zone group the room is missing before the room is sent. That is why the
			// user is saved afterwards, even though a visit changes nothing else.
			if( dbFriendField.HasZoneByGroupID( dbData.ZoneGroupId ) == false ) {
				ZenteDex.Network.RsDBZone oZone = oFriend.Home.CreateZone( data.userId, oFriend, dbFriendField, dbData.ZoneId );
				dbFriendField.MakePresetFieldObjects( data.userId, oZone, oFriend, oFriend.Profile.StarTreeID );
			}
		}
		
		ZenteDex.Network.RES_ROOM_VISIT oFriendMsg = new ZenteDex.Network.RES_ROOM_VISIT();
		oFriendMsg.m_dbField = dbFriendField;
		
		ZenteDex.Network.RsNetFunction.SaveUserInfo( oFriend );

		return new ZenteDex.Network.RsCmdResult(oFriendMsg);
	}
	static public ZenteDex.Network.RsCmdResult RoomSwap(ZenteDex.Network.REQ_ROOM_SWAP data)
	{
		ZenteDex.Network.RsDBUser dbUser = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out dbUser) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		// Field ID 1 is always the home side of the swap. The other side is the room named by
		// data.m_room.
		ZenteDex.Network.RsDBField Myhome = dbUser.Home.GetFieldByFieldID( 1 );
		ZenteDex.Network.RsDBField Room = dbUser.GetFieldByUniqueKey( data.m_room );
		
		// 필드 찾지 못했음
		if(Myhome == null || Room == null) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);
		}
		
		// 양쪽 공간을 스왑함
		Dictionary<int,int> swapZoneGroupIDDic = new Dictionary<int, int>();
		bool bSuccess = true;
		// The first pass only builds a map from each room zone's unique key to the unique key of
		// the home zone with the same group. If any room zone has no match, the swap is refused
		// before either field changes.
		IDictionaryEnumerator iter = Room.ZoneDic.GetEnumerator();
		while(iter.MoveNext()) {
			ZenteDex.Network.RsDBZone RoomZone = iter.Value as ZenteDex.Network.RsDBZone;
			ZenteDex.Network.RsDBZone MyhomeZone = Myhome.GetZoneByGroupID(RoomZone.Zone_GroupID);
			if( MyhomeZone == null ) {
				bSuccess = false;
				break;
			}
			swapZoneGroupIDDic.Add( RoomZone.Zone_UniqueKey, MyhomeZone.Zone_UniqueKey );
		}
		// 찾지 못함!
		if( bSuccess == false ) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);
		}

		ZenteDex.Network.RES_ROOM_SWAP oMsg = new ZenteDex.Network.RES_ROOM_SWAP();
		oMsg.myhomeFieldModifiedInfo 	= new ZenteDex.Network.RsPacketFieldModifiedInfo();
		oMsg.roomFieldModifiedInfo 		= new ZenteDex.Network.RsPacketFieldModifiedInfo();
		// The response's modified-info objects are attached to both fields before any change.
		// Later RemoveFieldObject and AddFieldObject calls and the skin lists can then record into
		// the packet.
		Myhome.ModifiedInfo = oMsg.myhomeFieldModifiedInfo;
		Room.ModifiedInfo = oMsg.roomFieldModifiedInfo;
		
		IDictionaryEnumerator swapZoneIter = swapZoneGroupIDDic.GetEnumerator();
		while(swapZoneIter.MoveNext()) {
			ZenteDex.Network.RsDBZone RoomZone = Room.GetZoneByUniqueKey((int)swapZoneIter.Key);
			ZenteDex.Network.RsDBZone MyhomeZone = Myhome.GetZoneByUniqueKey((int)swapZoneIter.Value);
			if(RoomZone == null || MyhomeZone == null) {
				return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);
			}
			
			// 내 줌에 있는 아이템 정보 갱신
			List<ZenteDex.Network.RsDBFieldObject> myList = new List<ZenteDex.Network.RsDBFieldObject>();
			List<ZenteDex.Network.RsDBFieldObject> RoomList = new List<ZenteDex.Network.RsDBFieldObject>();
			
			// Objects are first copied into lists, then removed, then re-added. Gathering them
			// first means neither FieldObjectDic is changed while it is still being enumerated.
			IDictionaryEnumerator FieldObjectList = Myhome.FieldObjectDic.GetEnumerator();
			while(FieldObjectList.MoveNext()) {
				ZenteDex.Network.RsDBFieldObject info = FieldObjectList.Value as ZenteDex.Network.RsDBFieldObject;
				if(MyhomeZone.Zone_UniqueKey == info.Zone_UniqueKey) {
					myList.Add( info );
				}
			}
			
			FieldObjectList = Room.FieldObjectDic.GetEnumerator();
			while(FieldObjectList.MoveNext()) {
				ZenteDex.Network.RsDBFieldObject info = FieldObjectList.Value as ZenteDex.Network.RsDBFieldObject;
				if(RoomZone.Zone_UniqueKey == info.Zone_UniqueKey) {
					RoomList.Add( info );
				}
			}
			
			for(int i = 0; i < myList.Count; ++i) {
				Myhome.RemoveFieldObject(myList[i]);
			}		
			for(int i = 0; i < RoomList.Count; ++i) {
				Room.RemoveFieldObject(RoomList[i]);
			}
			
			// Home objects are re-tagged with the room zone's key and moved into the room. Room
			// objects go the other way, so each object's zone key matches the field that now holds
			// it.
			for(int i = 0; i < myList.Count; ++i) {
				myList[i].Zone_UniqueKey = RoomZone.Zone_UniqueKey;
				Room.AddFieldObject(myList[i], dbUser);
			}
			
			for(int i = 0; i < RoomList.Count; ++i) {
				RoomList[i].Zone_UniqueKey = MyhomeZone.Zone_UniqueKey;
				Myhome.AddFieldObject(RoomList[i], dbUser);
			}
			
			// 벽, 바닥 정보 갱신
			MyhomeZone.Skin_Wall.Zone_UniqueKey = RoomZone.Zone_UniqueKey;
			Room.ModifiedInfo.UpdateZoneSkinItemList.Add( MyhomeZone.Skin_Wall );   
			
			MyhomeZone.Skin_Floor.Zone_UniqueKey = RoomZone.Zone_UniqueKey;
			Room.ModifiedInfo.UpdateZoneSkinItemList.Add( MyhomeZone.Skin_Floor );   		
		
			RoomZone.Skin_Wall.Zone_UniqueKey = MyhomeZone.Zone_UniqueKey;   
			Myhome.ModifiedInfo.UpdateZoneSkinItemList.Add( RoomZone.Skin_Wall );   
			
			RoomZone.Skin_Floor.Zone_UniqueKey = MyhomeZone.Zone_UniqueKey;
			Myhome.ModifiedInfo.UpdateZoneSkinItemList.Add( RoomZone.Skin_Floor );  
			{
				//스왑
				ZenteDex.Network.RsDBSkinItem wallSkin = MyhomeZone.Skin_Wall;
				MyhomeZone.Skin_Wall = RoomZone.Skin_Wall;
				RoomZone.Skin_Wall = wallSkin;
				
				ZenteDex.Network.RsDBSkinItem floorSkin = MyhomeZone.Skin_Floor;
				MyhomeZone.Skin_Floor = RoomZone.Skin_Floor;
				RoomZone.Skin_Floor = floorSkin;
			}	
		}
		
		// Only the swapped room's decoration is recalculated through UpdateRoomDeco, followed by a
		// DecoPoint update on the user.
		ZenteDex.Network.RsDBRoomInfo roomInfo = dbUser.Home.GetRoomInfo(Room.Field_UniqueKey);
		dbUser.UpdateRoomDeco(Room, roomInfo);
		dbUser.UpdateUserInfo( ZenteDex.Network.eRsDBUpdate.DecoPoint, true );
		
		oMsg.Roominfo	 		= roomInfo;
		oMsg.Profile			= dbUser.Profile;
		
		// Both full zone lists are returned so the client can rebuild each side after the skin
		// exchange.
		oMsg.myhomeDBZoneList	= new List<ZenteDex.Network.RsDBZone>(Myhome.ZoneDic.Values);
		oMsg.roomDBZoneList		= new List<ZenteDex.Network.RsDBZone>(Room.ZoneDic.Values);
		ZenteDex.Network.RsNetFunction.SaveUserInfo(dbUser);
		
		return new ZenteDex.Network.RsCmdResult(oMsg);
	}
	static public ZenteDex.Network.RsCmdResult RoomUpgrade(ZenteDex.Network.REQ_ROOM_UPGRADE data)
	{
		ZenteDex.Network.RsDBUser oUser = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out oUser) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		
		ZenteDex.Network.RsDBField oField = oUser.GetFieldByUniqueKey(data.m_RoomFieldUniqueKey);
		if(oField == null) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);
		}
		
		ZenteDex.Network.RsDBRoomInfo roomInfo = oUser.Home.GetRoomInfo( oField.Field_UniqueKey );
		
		DBC_FieldList fieldDBData = DBC_FieldList.GetData( oField.Field_ID );
		if (fieldDBData == null)
		{
			// DB 테이블을 찾지 못함
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}
		
		// A room already at MaxLv or higher cannot be upgraded.
		if(fieldDBData.MaxLv <= roomInfo.m_Level )
		{
			// 최대 레벨임. 업그레이드 불가
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}
		
		List<KeyValuePair<int, int>> _costList = new List<KeyValuePair<int, int>>();
		
		// The upgrade tables are indexed by level minus one, so a level 1 room reads slot 0 for
		// its cost of reaching level 2. Each upgrade takes two material items, each given as an
		// item ID and a count.
		KeyValuePair<int, int> item = new KeyValuePair<int, int>(
			fieldDBData.UpgradeMat1ItemIdListArray[roomInfo.m_Level - 1],
			fieldDBData.Upgrademat1ItemCntListArray[roomInfo.m_Level - 1]
			);
		_costList.Add(item);
		item = new KeyValuePair<int, int>(
			fieldDBData.UpgradeMat2ItemIdListArray[roomInfo.m_Level - 1],
			fieldDBData.Upgrademat2ItemCntListArray[roomInfo.m_Level - 1]
			);
		_costList.Add(item);
		
		// Both materials are checked before any are spent, so a shortage rejects the upgrade with
		// the inventory untouched.
		for(int i = 0; i < _costList.Count; ++i) {
			KeyValuePair<int, int> info = _costList[i];
			if(false == oUser.Inventory.IsEnoughItemCount( info.Key, info.Value) ) {
				return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
			}
		}
		
		ZenteDex.Network.RES_ROOM_UPGRADE oMsg = new ZenteDex.Network.RES_ROOM_UPGRADE();
		// Pointing the inventory's ModifiedInfo at the response makes the SubtractItem calls below
		// report their changes to the client.
		oUser.Inventory.ModifiedInfo = oMsg.InventoryModifiedInfo;
		
		
		// 비용 체크
		if(oUser.Profile.PaymentPrice(fieldDBData.UpgradePriceTypeListArray[roomInfo.m_Level - 1], fieldDBData.UpgradePriceValueArray[roomInfo.m_Level - 1])	== false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_ERROR);
		}

		for(int i = 0; i < _costList.Count; ++i) {
			KeyValuePair<int, int> info = _costList[i];
			oUser.Inventory.SubtractItem( info.Key, info.Value );
		}
		
		// 방 업그레이드
		++roomInfo.m_Level;
		
		oUser.UpdateRoomDeco(oField, roomInfo);
		
		oMsg.Roominfo	 		= roomInfo;
		oMsg.Profile			= oUser.Profile;
		ZenteDex.Network.RsNetFunction.SaveUserInfo(oUser);		
		return new ZenteDex.Network.RsCmdResult(oMsg);
	}
	static public ZenteDex.Network.RsCmdResult RoomSetName(ZenteDex.Network.REQ_ROOM_SETNAME data)
	{
		ZenteDex.Network.RsDBUser oUser = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out oUser) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		
		// The room is found by its field unique key in the home's room info. A missing room
		// reports DB_USER_FIND_FAILED, the same code as a missing user.
		ZenteDex.Network.RsDBRoomInfo dbRoomInfo = oUser.Home.GetRoomInfo(data.m_roomFieldUniqueKey);
		if(dbRoomInfo == null) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		
		// Stores the requested name exactly as sent.
		dbRoomInfo.RoomName = data.m_roomName;
		
		ZenteDex.Network.RES_ROOM_SETNAME oMsg = new ZenteDex.Network.RES_ROOM_SETNAME();
		oMsg.Roominfo	 		= dbRoomInfo;
		ZenteDex.Network.RsNetFunction.SaveUserInfo(oUser);
		
		return new ZenteDex.Network.RsCmdResult(oMsg);
	}
	
	static public ZenteDex.Network.RsCmdResult RoomDataSave(ZenteDex.Network.REQ_ROOM_DATASAVE data)
	{
		ZenteDex.Network.RsDBUser oUser = null;
		if(ZenteDex.Network.RsNetFunction.GetUserInfo(data.userId, out oUser) == false) {
			return new ZenteDex.Network.RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		
		// Copies each home field's current state into the room info under the same key. Then it
		// does the same for every room in the Room collection, so the saved room info reflects the
		// live field data.
		IEnumerator<KeyValuePair<int, ZenteDex.Network.RsDBField>> fieldIter = oUser.Home.FieldDic.GetEnumerator();
		while(fieldIter.MoveNext()) {
			KeyValuePair<int, ZenteDex.Network.RsDBField> info = fieldIter.Current;
			ZenteDex.Network.RsDBRoomInfo roomInfo = oUser.Home.GetRoomInfo(info.Key);
			roomInfo.Set(info.Value);
		}
		
		fieldIter = oUser.Room.RoomDic.GetEnumerator();
		while(fieldIter.MoveNext()) {
			KeyValuePair<int, ZenteDex.Network.RsDBField> info = fieldIter.Current;
			ZenteDex.Network.RsDBRoomInfo roomInfo = oUser.Home.GetRoomInfo(info.Key);
			roomInfo.Set(info.Value);
		}
		
		ZenteDex.Network.RES_ROOM_DATASAVE oMsg = new ZenteDex.Network.RES_ROOM_DATASAVE();

		ZenteDex.Network.RsNetFunction.SaveUserInfo(oUser);
		return new ZenteDex.Network.RsCmdResult(oMsg);
	}
}

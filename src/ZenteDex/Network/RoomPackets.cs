/*
 * Room messages without result enums; RES_ROOM_UPGRADE starts with an empty inventory-change
 * instance, and the DATASAVE pair adds no fields.
 */
namespace ZenteDex.Network
{
	public class RES_ROOM_UPGRADE : Res_Base {
		public RsDBRoomInfo Roominfo;
		public RsDBProfile Profile;
		public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo ();
	}

	public class REQ_ROOM_SETNAME : Req_Base {
		public int m_roomFieldUniqueKey;
		public string m_roomName;
	}

	public class RES_ROOM_SETNAME : Res_Base {
		public RsDBRoomInfo Roominfo;
	}

	public class REQ_ROOM_DATASAVE : Req_Base {
		
	}
	public class RES_ROOM_DATASAVE : Res_Base {
		
	}
}

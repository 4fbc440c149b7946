/*
 * The request names a lucky box, reward, group, channel and field by id; the response returns
 * profile and inventory changes.
 */
namespace ZenteDex.Network
{
	public class REQ_CHANGEMPOINTTOITEM : Req_Base {
		public int m_luckyBoxId;
		public int m_luckyBoxRewardId;
		public int m_channelNumer;
		public int m_luckyBoxGroupId;
		public int m_fieldId;
	}

	public class RES_CHANGEMPOINTTOITEM : Res_Base {
		public RsDBProfile m_dbProfile;
		public RsPacketInventoryModifiedInfo m_modifiedInfo;
	}
}

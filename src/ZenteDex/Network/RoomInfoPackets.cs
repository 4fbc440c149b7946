/*
 * Food password messages: setting sends SetPasswordFoodObject entries, releasing sends long keys,
 * and both responses return RsDBFieldObject entries keyed by long.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class REQ_SETFOODPASSWORD : Req_Base {
		public List<SetPasswordFoodObject>	m_foodObjects;
	}

	public class RES_SETFOODPASSWORD : Res_Base {
		public Dictionary<long, RsDBFieldObject>	m_foodObjects;
	}

	public class REQ_RELEASEFOODPASSWORD : Req_Base {
		public List<long> m_foodUniqueKeys;
	}

	public class RES_RELEASEFOODPASSWORD : Res_Base {
		public Dictionary<long, RsDBFieldObject>	m_foodObjects;
	}
}

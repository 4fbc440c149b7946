using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
	// myhome_game://v1/request/getFriendRequests
	public class GetFriendRequestsReq : Req_Valrinor
	{
		/// <summary>
		/// Player ID of the friend whose requests are fetched; the response lists only that
		/// friend's requests.
		/// </summary>
		public string requesterId;		// (String) 대상 친구

		public GetFriendRequestsReq()
		{
		}

		/// <summary>
		/// Each request type overrides Url with its own endpoint; the base Req_Valrinor returns an
		/// empty string, so a new request that skips this override has no route.
		/// </summary>
		public override string Url
		{
			get { return "myhome_game://v1/request/getFriendRequests"; }
		}
	}

	public class GetFriendRequestsRes : Res_Valrinor
	{
		public List<UserPlayerRequest> friendRequests;  // 친구의 요청

		public GetFriendRequestsRes()
		{
		}
	}

	// myhome_game://v1/request/getMyRequests
	public class GetMyRequestsReq : Req_Valrinor
	{
		public GetMyRequestsReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/getMyRequests"; }
		}
	}

	public class GetMyRequestsRes : Res_Valrinor
	{
		/// <summary>
		/// The same three-list shape returns from getMyRequests, getSquareRequests,
		/// giveUpAllRequest and both reset calls, so the client can replace its board state from
		/// any of them.
		/// </summary>
		public List<UserPlayerRequest> myRequests;      // 나의 요청 (진행중/대기중)
		public List<UserPlayerRequest> friendRequests;  // 친구의 요청
		public List<UserNpcRequest> npcRequests;        // 웨이가 추천한 요청
		/// <summary>
		/// The hot time is returned here and also by getRequestBoardHotTime, so the board can
		/// refresh it without a separate call.
		/// </summary>
		public RequestBoardHotTime currentHotTime;      // 현재 요청게시판 핫타임

		public GetMyRequestsRes()
		{
		}
	}

	// myhome_game://v1/request/getRecentRequestSummary
	public class GetRecentRequestSummaryReq : Req_Valrinor
	{
		public int itemId;      // 아이템 ID

		public GetRecentRequestSummaryReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/getRecentRequestSummary"; }
		}
	}

	public class GetRecentRequestSummaryRes : Res_Valrinor
	{
		/// <summary>
		/// The same serialVersionUID appears on several message types; these message classes never
		/// use it.
		/// </summary>
		public const long serialVersionUID = 7362052365307312489L;

		public int itemId;          // (Integer) 아이템 ID
		public int sumItemCount;    // (Integer) 최근 요청들의 수량 합
		public int minItemCount;    // (Integer) 최근 요청들의 수량의 최소
		public int maxItemCount;    // (Integer) 최근 요청들의 수량의 최대
		/// <summary>
		/// The average is an int, so it holds a whole number; the prices below are long because
		/// price totals can exceed the int range.
		/// </summary>
		public int avgItemCount;    // (Integer) 최근 요청들의 수량의 평균
		public long sumItemPrice;   // (long) 최근 요청들의 가격 합
		public long minItemPrice;   // (long) 최근 요청들의 가격의 최소
		public long maxItemPrice;   // (long) 최근 요청들의 가격의 최대
		public long avgItemPrice;   // (long) 최근 요청들의 가격의 평균
		/// <summary>
		/// The most often requested price, which need not equal avgItemPrice.
		/// </summary>
		public long popularPrice;   // (long) 최근 요청들 중 많이 요청되어진 가격

		public GetRecentRequestSummaryRes()
		{
		}
	}

	// myhome_game://v1/request/getRequestBoardHotTime
	public class GetRequestBoardHotTimeReq : Req_Valrinor
	{
		public GetRequestBoardHotTimeReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/getRequestBoardHotTime"; }
		}
	}

	public class GetRequestBoardHotTimeRes : Res_Valrinor
	{
		public RequestBoardHotTime currentHotTime;

		public GetRequestBoardHotTimeRes()
		{
		}
	}

	// myhome_game://v1/request/getSquareRequests
	public class GetSquareRequestsReq : Req_Valrinor
	{
		/// <summary>
		/// Only the players listed here are looked up, so an empty list returns no square requests.
		/// </summary>
		public List<string> squarePlayerIds;    // 광장에 노출된 붙박이 PlayerId 리스트

		public GetSquareRequestsReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/getSquareRequests"; }
		}
	}

	public class GetSquareRequestsRes : Res_Valrinor
	{
		public List<UserPlayerRequest> myRequests;          // 나의 요청 (진행중/대기중)
		public List<UserPlayerRequest> friendRequests;      // 친구의 요청
		public List<UserNpcRequest> npcRequests;            // 웨이가 추천한 요청
		public List<UserPlayerRequest> squarePlayerRequests;// 광장에 노출된 붙박이의 요청
		/// <summary>
		/// Keyed by player ID so each entry in squarePlayerRequests can find its requester's
		/// profile.
		/// </summary>
		public Dictionary<string, UserBriefProfile> squarePlayerInfo;   // 요청을 한 플레너의 정보
		public RequestBoardHotTime currentHotTime;          // 현재 요청게시판 핫타임

		public GetSquareRequestsRes()
		{
		}
	}

	// myhome_game://v1/request/giveUpAllRequest
	public class GiveUpAllRequestReq : Req_Valrinor
	{
		public GiveUpAllRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/giveUpAllRequest"; }
		}
	}

	public class GiveUpAllRequestRes : Res_Valrinor
	{
		public List<UserPlayerRequest> myRequests;      // 나의 요청 (진행중/대기중)
		public List<UserPlayerRequest> friendRequests;  // 친구의 요청
		public List<UserNpcRequest> npcRequests;

		public GiveUpAllRequestRes()
		{
		}
	}

	// myhome_game://v1/request/giveUpUserNpcRequest
	public class GiveUpUserNpcRequestReq : Req_Valrinor
	{
		/// <summary>
		/// NPC requests use a long ID while player requests use a string ID; the two give-up calls
		/// cannot share an ID field.
		/// </summary>
		public long npcRequestId;

		public GiveUpUserNpcRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/giveUpUserNpcRequest"; }
		}
	}

	public class GiveUpUserNpcRequestRes : Res_Valrinor
	{
		public UserNpcRequest abandonedNpcRequest;

		public GiveUpUserNpcRequestRes()
		{
		}
	}

	// myhome_game://v1/request/giveUpUserPlayerRequest
	public class GiveUpUserPlayerRequestReq : Req_Valrinor
	{
		public string requestId;

		public GiveUpUserPlayerRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/giveUpUserPlayerRequest"; }
		}
	}

	public class GiveUpUserPlayerRequestRes : Res_Valrinor
	{
		public UserPlayerRequest abandonedPlayerRequest;

		public GiveUpUserPlayerRequestRes()
		{
		}
	}

	// myhome_game://v1/request/registerUserPlayerRequest
	public class RegisterUserPlayerRequestReq : Req_Valrinor
	{
		public int itemId;   // 아이템 ID
		/// <summary>
		/// The price is a long to match the long price sums in GetRecentRequestSummaryRes.
		/// </summary>
		public long itemPrice;  // 가격
		public int itemCount;   // (Integer) 수량

		public RegisterUserPlayerRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/registerUserPlayerRequest"; }
		}
	}

	public class RegisterUserPlayerRequestRes : Res_Valrinor
	{
		/// <summary>
		/// Registering a request changes the user's money, so the new balance comes back with the
		/// request.
		/// </summary>
		public UserMoney money;         // 갱신된 유저 머니
		public UserPlayerRequest playerRequest; // 신규 생성된 요청

		public RegisterUserPlayerRequestRes()
		{
		}
	}

	// myhome_game://v1/request/resetUserNpcRequest
	public class ResetUserNpcRequestReq : Req_Valrinor
	{
		public long requestId;

		public ResetUserNpcRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/resetUserNpcRequest"; }
		}
	}

	public class ResetUserNpcRequestRes : Res_Valrinor
	{
		public UserMoney money;     // 갱신된 유저 머니
		public List<UserPlayerRequest> myRequests;      // 나의 요청 (진행중/대기중)
		public List<UserPlayerRequest> friendRequests;  // 친구의 요청
		public List<UserNpcRequest> npcRequests;        // 웨이가 추천한 요청

		public ResetUserNpcRequestRes()
		{
		}
	}

	// myhome_game://v1/request/resetUserPlayerRequest
	public class ResetUserPlayerRequestReq : Req_Valrinor
	{
		public string requestId;
		/// <summary>
		/// When this is true, the reset costs cash, and the new balance comes back in the money
		/// field of the response.
		/// </summary>
		public bool useCash;        // (boolean) 캐쉬 사용 여부
		/// <summary>
		/// Sent so the response can refill squarePlayerRequests and squarePlayerInfo for the same
		/// square players.
		/// </summary>
		public List<string> squarePlayerIds;
		public ResetUserPlayerRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/resetUserPlayerRequest"; }
		}
	}

	public class ResetUserPlayerRequestRes : Res_Valrinor
	{
		public const long serialVersionUID = -8262786052923290310L;

		public UserMoney money; // 갱신된 유저 머니
		public List<UserPlayerRequest> myRequests;      // 나의 요청 (진행중/대기중)
		public List<UserPlayerRequest> friendRequests;  // 친구의 요청
		public List<UserNpcRequest> npcRequests;        // 웨이가 추천한 요청
		public List<UserPlayerRequest> squarePlayerRequests;  // 광장에 노출된 붙박이의 요청
		public Dictionary<string, UserBriefProfile> squarePlayerInfo;  // 요청을 한 플레너의 정보

		public ResetUserPlayerRequestRes()
		{
		}
	}

	// myhome_game://v1/request/setShareTimeUserPlayerRequest
	public class SetShareTimeUserPlayerRequestReq : Req_Valrinor
	{
		public string requestId;

		public SetShareTimeUserPlayerRequestReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/request/setShareTimeUserPlayerRequest"; }
		}
	}

	public class SetShareTimeUserPlayerRequestRes : Res_Valrinor
	{
		/// <summary>
		/// This response carries no fields; the call reports only success or failure.
		/// </summary>
		public SetShareTimeUserPlayerRequestRes()
		{
		}
	}
}

/*
 * Builds the request packets the SDK sends over its session channel and turns them into strings
 * for sending. Each static factory checks its arguments and fills a fresh body dictionary under
 * the shared key constants. The values come from NZCore.instance.configuration,
 * NZSystemInternal.instance and the caller. It then pairs that body with a fixed scheme-style uri
 * in a new instance. Every factory except LoginRequest catches any exception, logs it through
 * NZDebug.Exception and returns null, so a null result means either rejected input or a failed
 * build. An instance can then be serialized as a JSON array, as Base64 of that JSON, or as a keyed
 * JSON object for display.
 */
using System.Collections.Generic;

using Valrinor.Common;
using Valrinor.SDK;

namespace Valrinor.Internal
{
	/**
	*	@brief Session 요청 클래스
	* 
	*	<!-- [en]
	*  @brief Session Request class
	* 
	*  [en] -->
	*/
	public sealed class NZSessionRequest
	{
		/// <summary>
		/// txNo is the only key this class writes into the header. Every other constant below names
		/// a body field and is passed to Dictionary.Add, which throws on a repeated key, so each
		/// factory must add a given key at most once.
		/// </summary>
		private static readonly string keyTransactionNo = "txNo";
		// for Device Login
		private static readonly string keySerialNo = "serialNo";
		/// <summary>
		/// Declared next to serialNo and accessToken; of these three, the device login body below
		/// fills only serialNo and accessToken.
		/// </summary>
		private static readonly string keyIdpId = "idpId";
		private static readonly string keyAccessToken = "accessToken";
		// for ZAT Login
		private static readonly string keyZAT = "zat";
		/// <summary>
		/// The value under this key is one of the two constants that follow, chosen from the
		/// autoLogin flag of ZATLoginRequest or DeviceLoginRequest.
		/// </summary>
		private static readonly string keyLoginType = "loginType";
		/// <summary>
		/// Sent when autoLogin is true; LoginRequest always passes true on its ZAT path.
		/// </summary>
		private static readonly string keyLoginType_Auto = "auto";
		/// <summary>
		/// Sent when autoLogin is false; LoginRequest always passes false on its device path.
		/// </summary>
		private static readonly string keyLoginType_Manual = "manual";
		// common
		private static readonly string keyAppId = "appId";
		private static readonly string keyAppSecret = "appSecret";
		private static readonly string keyAppVer = "appVer";
		private static readonly string keySdkVer = "sdkVer";
		private static readonly string keyOS = "os";
		private static readonly string keyMarket = "market";
		private static readonly string keyLanguage = "lang";
		private static readonly string keyCountry = "country";
		private static readonly string keyDeviceId = "deviceId";
		private static readonly string keyTelecom = "telecom";
		private static readonly string keyDeviceModel = "deviceModel";
		private static readonly string keyOSVer = "osVer";
		private static readonly string keyNetwork = "network";
		private static readonly string keyPlayerId = "playerId";
		private static readonly string keyCouponCode = "couponCode";
		private static readonly string keyDeviceNick = "deviceNick";
		private static readonly string keyModUser = "modUser";
		private static readonly string keyCode = "code";
		private static readonly string keyTag1 = "tag1";
		private static readonly string keyTag2 = "tag2";
		private static readonly string keyLogBody = "logBody";
		private static readonly string keyEventId = "eventId";
		private static readonly string keyEventData = "eventData";
		// message
		private static readonly string keyReceiverId = "receiverId";
		private static readonly string keyMessageIds = "messageIds";
		private static readonly string keyMessageBoxId = "messageBoxId";
		private static readonly string keyCount = "count";
		private static readonly string keyNextPageKey = "nextPageKey";
		private static readonly string keyStates = "states";
		private static readonly string keySequence = "seq";
		private static readonly string keyHeartbeatInterval = "heartbeatIntervals";
		// for plyaer
		private static readonly string keyFields = "fields";
		private static readonly string keyPlayerIds = "playerIds";
		private static readonly string keyIdpCode = "idpCode";
		private static readonly string keyIdpIds = "idpIds";
		private static readonly string keyCustomProperty = "customProperty";
		private static readonly string keyAgreement = "agreement";

		/// <summary>
		/// Set once by a constructor and exposed read-only through uri; RequestString puts it first
		/// in the serialized array.
		/// </summary>
		private string _uri;
		/// <summary>
		/// Holds whatever dictionary the three-argument constructor received, which may be null.
		/// The transactionNo setter replaces a null header with an empty one before writing.
		/// </summary>
		private Dictionary<string, object> _header;
		/// <summary>
		/// Filled by the factory that created the instance; the instance keeps the same dictionary
		/// object rather than a copy.
		/// </summary>
		private Dictionary<string, object> _body;
		// The caller's time limit in milliseconds; 0 leaves the info desk's session timeout.
		internal ulong timeOut;

		/// <summary>
		/// Stores the given header and body references as they are. Later changes the caller makes
		/// to those dictionaries therefore appear in every serialized form.
		/// </summary>
		internal NZSessionRequest(string uri, Dictionary<string, object> header, Dictionary<string, object> body)
		{
			_uri = uri;
			_header = header;
			_body = body;
		}
		/// <summary>
		/// Used by every factory in this class; starts with an empty header so that transactionNo
		/// only needs to add its entry.
		/// </summary>
		internal NZSessionRequest(string uri, Dictionary<string, object> body)
		{
			_uri = uri;
			_header = new Dictionary<string, object>();
			_body = body;
		}

		/**
		*	@brief 서버의 uri
		*
		*	<!-- [en]
		*	@brief uri of server
		*
		*	[en] -->
		*/
		public string uri
		{
			get
			{
				return _uri;
			}
		}

		/**
		*	@brief 패킷의 헤더
		*
		*	<!-- [en]
		*	@brief the header of a packet
		*
		*	[en] -->
		*/
		public Dictionary<string, object> header
		{
			get
			{
				return _header;
			}
		}

		/**
		*	@brief 패킷의 바디
		*
		*	<!-- [en]
		*	@brief the body of a packet
		*
		*	[en] -->
		*/
		public Dictionary<string, object> body
		{
			get
			{
				return _body;
			}
		}

		/**
		*	@brief 요청 트랜잭션 번호. 요청 시에는 서버에서 자동 부여되지만 필요한 경우에는 NZSessionRequest.transactionNo를 통해 직접 입력할 수 있습니다.
		*
		*	<!-- [en]
		*	@brief request transaction number. It is automatically assigned by the server, but if necessary, it can be entered directly through NZSessionRequest.transactionNo.
		*
		*	[en] -->
		*/
		public int transactionNo
		{
			get
			{
				// Reads the txNo entry only when both the header and the key exist. The stored
				// object is unboxed straight to int.
				if(_header != null && _header.ContainsKey(keyTransactionNo))
				{
					return (int)_header[keyTransactionNo];
				}
				// A missing header or a missing txNo entry both read as 0.
				return 0;
			}
			set
			{
				// Creates the header on first write when the three-argument constructor was given
				// null.
				if(_header == null)
				{
					_header = new Dictionary<string, object>();
				}

				// Clears any earlier transaction number so that the assignment below leaves a
				// single txNo entry holding the new value.
				if(_header.ContainsKey(keyTransactionNo))
				{
					_header.Remove(keyTransactionNo);
				}

				_header[keyTransactionNo] = value;
			}
		}

		/**
		*	@brief 요청 패킷의 Json 문자열값을 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the Json string value of the request packet.
		*
		*	[en] -->
		*/
		public override string ToString()
		{
			// Produces a JSON object with the keys uri, header and body. The uri is inserted
			// between quotes as raw text, and the two dictionaries go through NZJson.ObjectToJson.
			return "{" + string.Format("\"uri\":\"{0}\",\"header\":{1},\"body\":{2}", uri, NZJson.ObjectToJson(header), NZJson.ObjectToJson(body)) + "}";
		}

		/**
		*	@brief 요청 패킷의 Json 문자열값을 생성한다. 패킷은 이 Json 문자열 값으로 변환되어 송신된다.
		*
		*	<!-- [en]
		*	@brief Creates a Json string value of the request packet. The packet is converted to this Json string value and transmitted.
		*
		*	[en] -->
		*/
		public string RequestString()
		{
			// Serializes a three-element JSON array in the fixed order uri, header, body. A
			// receiver reads the parts by position rather than by name.
			return NZJson.ObjectToJson(new List<object>() { _uri, _header, _body });
		}

		/**
		*	@brief 요청 패킷의 Base64로 인코딩된 문자열값을 생성한다. 패킷은 Base64로 인코딩된 Json 문자열 값으로 변환되어 송신된다.
		*
		*	<!-- [en]
		*	@brief Generates a Base64-encoded string value of the request packet. The packet is converted into a Json string value encoded in Base64 and transmitted.
		*
		*	[en] -->
		*/
		public string EncodedRequestString()
		{
			// Builds the same JSON array as RequestString, then encodes it.
			string data = RequestString();
			// The JSON is converted to UTF-8 bytes, so a non-ASCII character in any value becomes
			// two to four bytes.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
			// Base64 turns every 3 bytes into 4 characters, rounded up. For example, 100 bytes of
			// JSON give 4 × ceil(100/3) = 4 × 34 = 136 characters.
			return System.Convert.ToBase64String(bytes);
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest GameLoginRequest(string playerId, string valrinorAccessToken)
		{
			try
			{
				// This factory does no argument checks; any exception while reading the singletons
				// is logged in the catch below and yields null.
				string uri = "session://v2/app/login";

				valrinorAccessToken = string.Format("country={0},os={1},market={2},deviceId={3},lang={4}",
					NZSystemInternal.instance.countryCode,
					NZSystemInternal.instance.os,
					NZCore.instance.configuration.market,
					NZSystemInternal.instance.deviceId,
					NZSystemInternal.instance.languageCode);

				// The body carries the configured app id and secret, the given player id, the zat
				// entry and the device id.
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, playerId);
				body.Add(keyZAT, valrinorAccessToken);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				// The exception is logged rather than rethrown, so callers only see a null
				// request.
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest LoginRequest(NZAccount account, NZAuthData authData)
		{
			// An account is required even when valid authData would take the ZAT path. A null or
			// invalid account returns null before authData is looked at.
			if(account == null || !account.IsValid())
			{
				return null;
			}

			// Valid authData takes priority and produces an automatic ZAT login. Without it, only
			// an account whose idpCode is Device produces a manual device login, and any other idp
			// code falls through to null.
			if(authData != null && authData.IsValid())
			{
				return ZATLoginRequest(authData, true);
			}
			else if(account.idpCode.Equals(NZAccount.NZIdpCode.Device))
			{
				return DeviceLoginRequest(account, false);
			}
			// Reached for a valid non-device account that has no usable authData.
			return null;
		}

		public static NZSessionRequest ZATLoginRequest(NZAuthData authData, bool autoLogin)
		{
			try
			{
				// Null or invalid authData yields null rather than a request with missing fields.
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// The body below combines app configuration, the authData player and token, and
				// the device and locale details cached in NZSystemInternal. That cache is built on
				// first access to NZSystemInternal.instance.
				string uri = "auth://v2/zat/login";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyZAT, authData.valrinorAccessToken);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				// The only field here that depends on the caller's flag; true sends "auto" and
				// false sends "manual".
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest DeviceLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same account check as LoginRequest, repeated because this factory is public and
				// can be called directly.
				if(account == null || !account.IsValid())
				{
					return null;
				}

				string uri = "auth://v2/auth/loginValrinorDevice3";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				// The deviceId field is filled from the account's userId here, while the other
				// factories take it from NZSystemInternal.instance.deviceId.
				body.Add(keyDeviceId, account.userId);
				body.Add(keySerialNo, NZSystemInternal.instance.serialNo);
				// The account's own access token is sent; no authData is involved in a device
				// login.
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest ZATLogoutRequest(NZAuthData authData)
		{
			try
			{
				// A logout needs a valid authData, because its playerId and token fill the body.
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "auth://v2/zat/logout";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				// This factory reads the device id from NZSystem.deviceId, where the neighbouring
				// factories read NZSystemInternal.instance.deviceId.
				body.Add(keyDeviceId, NZSystem.deviceId);
				body.Add(keyZAT, authData.valrinorAccessToken);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest ZATRefreshRequest(NZAuthData authData)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// Same validity gate as logout; the body sends the current token together with the
				// app, device and SDK details.
				string uri = "auth://v2/zat/refreshToken";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyZAT, authData.valrinorAccessToken);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest UseCouponRequest(NZAuthData authData, string couponCode)
		{
			try
			{
				// Both a valid authData and a non-empty coupon code are needed. A null or "" code
				// returns null before any uri or body is built.
				if(authData == null || !authData.IsValid())
				{
					return null;
				}
				if(string.IsNullOrEmpty(couponCode))
				{
					return null;
				}

				string uri = "coupon://v2/coupon/useForApp";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				// The code is sent exactly as given, with no trimming or case change.
				body.Add(keyCouponCode, couponCode);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest InfodeskRequest()
		{
			try
			{
				// Needs no authData, so it can be built before any login. The body holds only app,
				// SDK and device details.
				string uri = "infodesk://v2/getAppClient";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest registerWhitelistRequest(NZAuthData authData, string deviceNickname)
		{
			try
			{
				// Registering a device needs a valid authData and a non-empty nickname; either
				// failing returns null.
				if(authData == null || !authData.IsValid())
				{
					return null;
				}
				if(string.IsNullOrEmpty(deviceNickname))
				{
					return null;
				}

				string uri = "infodesk://v2/registerWhitelist";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyDeviceNick, deviceNickname);
				// The modUser field records the playerId of the authData that requests the
				// registration.
				body.Add(keyModUser, authData.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest LogRequest(string code, string tag1, string tag2, Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v2/writePlayerLogForApp";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				// The player id comes from NZCore.instance.localPlayer rather than from authData.
				// If that access throws, the catch below returns null.
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyCode, code);
				// Each tag is added only when non-null, so an absent tag is omitted from the body
				// rather than sent as null.
				if(tag1 != null)
				{
					body.Add(keyTag1, tag1);
				}
				if(tag2 != null)
				{
					body.Add(keyTag2, tag2);
				}
				// logBody is added even when it is null, unlike the optional tags above.
				body.Add(keyLogBody, logBody);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest EventLogRequest(string eventId, Dictionary<string, object> eventData)
		{
			try
			{
				string uri = "log://v3/app/writeEventLog";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyEventId, eventId);
				// eventData is optional; when it is null the eventData key is left out entirely.
				if(eventData != null)
				{
					body.Add(keyEventData, eventData);
				}

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest LoadMessagesRequest(NZAuthData authData, string messageBoxId, NZMessage.NZMessageState state, long pageKey, int count)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// A null box id is rejected, but an empty string passes.
				if(messageBoxId == null)
				{
					return null;
				}

				// A count of 0 or below returns null; any positive value is passed through
				// unchanged.
				if(count <= 0)
				{
					return null;
				}

				string uri = "delivery://v2/message/getMessages";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, authData.playerId);
				body.Add(keyMessageBoxId, messageBoxId);
				body.Add(keyCount, count);
				// The page key is sent without checks; its meaning is left to the server.
				body.Add(keyNextPageKey, pageKey);
				// Turns the state flag mask into a list of names, one per set bit, in the fixed
				// order read, unread, deleted, expired. For example, Read | Unread gives ["read",
				// "unread"]. A mask with none of these four bits gives an empty list, which is
				// still sent.
				List<string> stateList = new List<string>();
				if((state & NZMessage.NZMessageState.Read) != 0)
				{
					stateList.Add("read");
				}
				if((state & NZMessage.NZMessageState.Unread) != 0)
				{
					stateList.Add("unread");
				}
				if((state & NZMessage.NZMessageState.Deleted) != 0)
				{
					stateList.Add("deleted");
				}
				if((state & NZMessage.NZMessageState.Expired) != 0)
				{
					stateList.Add("expired");
				}
				body.Add(keyStates, stateList);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest LoadUnreadMessageCountRequest(NZAuthData authData, string messageBoxId)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// Only the box id is checked here; there is no count or state filter.
				if(messageBoxId == null)
				{
					return null;
				}

				string uri = "delivery://v2/message/getUnreadMessageCount";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, authData.playerId);
				body.Add(keyMessageBoxId, messageBoxId);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest MarkAsReadMessagesRequest(NZAuthData authData, List<NZMessage> messages)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// A null list returns null, but an empty list still builds a request with an empty
				// messageIds array.
				if(messages == null)
				{
					return null;
				}

				string uri = "delivery://v2/message/markAsRead";

				// Collects the ids of messages whose state equals Unread exactly. For example,
				// three messages in states Read, Unread, Unread give two ids. A null entry in the
				// list throws inside the loop, and the catch turns that into a null result.
				List<string> unreadMessages = new List<string>();
				foreach(NZMessage message in messages)
				{
					if(message.state == NZMessage.NZMessageState.Unread)
					{
						unreadMessages.Add(message.messageId);
					}
				}

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, authData.playerId);
				body.Add(keyMessageIds, unreadMessages);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest DeleteMessagesRequest(NZAuthData authData, List<NZMessage> messages)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				if(messages == null)
				{
					return null;
				}

				string uri = "delivery://v2/message/deleteMessages";

				// Unlike markAsRead, every message id is sent whatever its state.
				List<string> deleteMessages = new List<string>();
				foreach(NZMessage message in messages)
				{
					deleteMessages.Add(message.messageId);
				}

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, authData.playerId);
				body.Add(keyMessageIds, deleteMessages);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest HeartbeatRequest(NZAuthData authData, long sequence, long interval)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "presence://v2/player/heartbeat";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				// Sequence and interval go into the body as longs, exactly as given.
				body.Add(keySequence, sequence);
				body.Add(keyHeartbeatInterval, interval);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest LocalPlayerRequest(NZAuthData authData)
		{
			// authData is not checked first. A null authData throws when playerId is read below,
			// and the catch returns null.
			try
			{
				string uri = "profile://v2/player/getLocal";

				// Names the profile fields to fetch for the local player; the remote player
				// queries below ask for fewer fields.
				List<string> fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");
				fields.Add("pushOption");
				fields.Add("secureProperty");
				fields.Add("agreement");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest LoadPlayersRequest(List<string> playerIds)
		{
			try
			{
				// A null or empty id list returns null, so no request is ever built for zero
				// players.
				if(playerIds == null || playerIds.Count == 0)
				{
					return null;
				}

				string uri = "profile://v2/player/getList";

				// Only playerId and customProperty are requested for other players.
				List<string> fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerIds, playerIds);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest LoadPlayersWithIdpIdsRequest(string idpCode, List<string> idpIds)
		{
			try
			{
				// Both the idp code and a non-empty id list are needed. A missing idpCode returns
				// null before the list is checked.
				if(string.IsNullOrEmpty(idpCode))
				{
					return null;
				}
				if(idpIds == null || idpIds.Count == 0)
				{
					return null;
				}

				string uri = "profile://v2/player/getListWithIdpId";

				// Adds idpId to the usual two fields so that each returned player can be matched
				// to the id that was queried.
				List<string> fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");
				fields.Add("idpId");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyIdpCode, idpCode);
				body.Add(keyIdpIds, idpIds);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest SaveCustomPropertiesRequest(NZAuthData authData, Dictionary<string, object> customProperties)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}
				// A null dictionary returns null; an empty one is still sent as the customProperty
				// value.
				if(customProperties == null)
				{
					return null;
				}

				string uri = "profile://v2/player/update";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyCustomProperty, customProperties);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		public static NZSessionRequest SaveAgreementRequest(NZAuthData authData, Dictionary<string, object> agreements)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				// Same rule as custom properties: null is rejected, while an empty dictionary
				// passes.
				if(agreements == null)
				{
					return null;
				}

				string uri = "profile://v2/player/setAgreement";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyAgreement, agreements);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}

		// --------------------------------------------------------------------------------
		public static NZSessionRequest LoadPromotionsRequest(NZAuthData authData, bool isHidden)
		{
			try
			{
				if(authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "promotion://v2/getStartingPopupPromotions";
				// isHidden swaps the default starting-popup uri for the hidden-promotions uri. The
				// body is identical for both.
				if(isHidden)
				{
					uri = "promotion://v2/getHiddenPromotions";
				}

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyMarket, NZCore.instance.configuration.market);

				return new NZSessionRequest(uri, body);
			}
			catch(System.Exception e)
			{
				NZDebug.Exception(e);
				return null;
			}
		}
		// --------------------------------------------------------------------------------
	}
}

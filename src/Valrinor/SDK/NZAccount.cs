/*
 * Represents a login account as a string-keyed dictionary whose entries are an identity provider
 * code, a user id and an access token, plus extra proof fields for Apple Game Center and GSP
 * accounts. Factory methods check the arguments and fill the entries, and IsValid applies matching
 * per-provider rules to an account read back from storage. The account is saved to and loaded from
 * Unity PlayerPrefs as JSON under a key built from the configured server zone, server stage and
 * app id, so each combination keeps its own stored account.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
	[Serializable]
	public sealed class NZAccount : NZObject<string, object>
	{
		/// <summary>
		/// These are the dictionary keys and also the JSON field names in storage, so renaming one
		/// can make accounts saved earlier fail IsValid on load.
		/// </summary>
		private static readonly string keyIdpCode = "idpCode";
		private static readonly string keyUserId = "userId";
		private static readonly string keyAccessToken = "accessToken";

		private static readonly string keyPublicKeyUrl = "publicKeyUrl";
		private static readonly string keySignature = "signature";
		private static readonly string keySalt = "salt";
		private static readonly string keyTimestamp = "timestamp";

		private static readonly string keyGspAppId = "gspAppId";
		private static readonly string keyGspAppSecret = "gspAppSecret";

		/// <summary>
		/// Values stored under the idpCode key; IsValid and ToString branch on the Game Center and
		/// GSP values.
		/// </summary>
		public sealed class NZIdpCode
		{
			public static readonly string Device = "zd3";

			public static readonly string Facebook = "facebook";

			public static readonly string AppleGameCenter = "agc";

			public static readonly string GSP = "s";

			public static readonly string Steam = "steam";
		}

		internal NZAccount() : base()
		{
		}

		internal NZAccount(Dictionary<string, object> dic) : base(dic)
		{
		}

		internal bool IsValid()
		{
			// Every provider needs the three base fields. Game Center also needs publicKeyUrl,
			// signature and salt, GSP also needs gspAppId and gspAppSecret, and any other code
			// passes on the base fields alone. The Game Center timestamp is not checked.
			if (!string.IsNullOrEmpty(idpCode) 
				&& !string.IsNullOrEmpty(userId) 
				&& !string.IsNullOrEmpty(accessToken))
			{
				if (idpCode.Equals(NZIdpCode.AppleGameCenter))
				{
					if (!string.IsNullOrEmpty(publicKeyUrl) 
						&& !string.IsNullOrEmpty(signature) 
						&& !string.IsNullOrEmpty(salt))
					{
						return true;
					}
				}
				else if (idpCode.Equals(NZIdpCode.GSP))
				{
					if (!string.IsNullOrEmpty(gspAppId) 
						&& !string.IsNullOrEmpty(gspAppSecret))
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		public string idpCode { get { return this.GetValueOrDefault<string, string>(keyIdpCode, null); } }
		/// <summary>
		/// userId is the only property with a setter.
		/// </summary>
		public string userId { get { return this.GetValueOrDefault<string, string>(keyUserId, null); } set { this[keyUserId] = value; } }
		public string accessToken { get { return this.GetValueOrDefault<string, string>(keyAccessToken, null); } }

		public string publicKeyUrl { get { return this.GetValueOrDefault<string, string>(keyPublicKeyUrl, null); } }
		public string signature { get { return this.GetValueOrDefault<string, string>(keySignature, null); } }
		public string salt { get { return this.GetValueOrDefault<string, string>(keySalt, null); } }
		public UInt64 timestamp
		{
			get
			{
				try
				{
					// Convert.ToUInt64 takes the stored value whichever numeric type JSON loading
					// produced; a negative or non-numeric value throws, which is logged and gives
					// 0.
					return Convert.ToUInt64(this[keyTimestamp]);
				}
				catch (Exception exception) { NZDebug.Exception(exception); }

				return 0;
			}
		}

		public string gspAppId { get { return this.GetValueOrDefault<string, string>(keyGspAppId, null); } }
		public string gspAppSecret { get { return this.GetValueOrDefault<string, string>(keyGspAppSecret, null); } }

		public override string ToString()
		{
			// idpCode must be set, because Equals is called on it. The Game Center form leaves out
			// accessToken and writes the timestamp unquoted; the other forms write only string
			// fields.
			if (idpCode.Equals(NZIdpCode.AppleGameCenter))
			{
				return "{" + string.Format("\"idpCode\":\"{0}\",\"userId\":\"{1}\"," +
					"\"publicKeyUrl\":\"{2}\",\"signature\":\"{3}\",\"salt\":\"{4}\",\"timestamp\":{5}",
					idpCode, userId, publicKeyUrl, signature, salt, timestamp) + "}";
			}
			else if (idpCode.Equals(NZIdpCode.GSP))
			{
				return "{" + string.Format("\"idpCode\":\"{0}\",\"userId\":\"{1}\",\"accessToken\":\"{2}\"," +
					"\"gspAppId\":\"{3}\",\"gspAppSecret\":\"{4}\"",
					idpCode, userId, accessToken, gspAppId, gspAppSecret) + "}";
			}
			else
			{
				return "{" + string.Format("\"idpCode\":\"{0}\",\"userId\":\"{1}\",\"accessToken\":\"{2}\"", idpCode, userId, accessToken) + "}";
			}
		}

		#region ::Persistent Storage::

		internal static NZAccount LoadFromPersistentStorage()
		{
			string serverZone = NZCore.instance.configuration.serverZone;
			// Stages other than Beta and Alpha map to LIVE. The key built here must match the ones
			// built in RemovePersistentStorage and SaveToPersistentStorage.
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;

			// Example: zone "kr", stage Beta and app "a1" give
			// VALRINOR_UNITY_ACCOUNT_V2_kr_BETA_a1.
			string key = "VALRINOR_UNITY_ACCOUNT_V2" + "_" + serverZone + "_" + serverType + "_" + appId;
			string value = UnityEngine.PlayerPrefs.GetString(key, null);
			// Nothing stored, unreadable JSON and an account that fails IsValid all give null, so
			// callers only receive accounts that pass IsValid.
			if (string.IsNullOrEmpty(value)) { return null; }

			var dictionary = NZJson.JsonToObject<Dictionary<string, object>>(value);
			if (dictionary == null) { return null; }

			NZAccount account = new NZAccount(dictionary);
			if (account.IsValid())
			{
				return account;
			}

			return null;
		}

		internal static void RemovePersistentStorage()
		{
			string serverZone = NZCore.instance.configuration.serverZone;
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;

			string key = "VALRINOR_UNITY_ACCOUNT_V2" + "_" + serverZone + "_" + serverType + "_" + appId;
			// Clears the entry by writing null under the key that LoadFromPersistentStorage reads.
			UnityEngine.PlayerPrefs.SetString(key, null);
		}

		internal bool SaveToPersistentStorage()
		{
			string serverZone = NZCore.instance.configuration.serverZone;
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;

			string key = "VALRINOR_UNITY_ACCOUNT_V2" + "_" + serverZone + "_" + serverType + "_" + appId;


			// The whole entry dictionary is written as JSON; false means there was no dictionary
			// or the JSON came out empty, and in that case nothing is stored.
			Dictionary<string,object> dictionary = GetDictionary();
			if (dictionary == null) { return false; }

			string value = NZJson.ObjectToJson(dictionary);
			if (string.IsNullOrEmpty(value)) { return false; }

			UnityEngine.PlayerPrefs.SetString(key, value);
			return true;
		}

		#endregion

		internal static NZAccount CreateDeviceAccount(string userId, string accessToken)
		{
			// Each factory returns null when any required string is null or empty.
			if (string.IsNullOrEmpty(userId)) { return null; }
			if (string.IsNullOrEmpty(accessToken)) { return null; }

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Device;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			return account;
		}

		public static NZAccount CreateFacebookAccount(string userId, string accessToken)
		{
			if (string.IsNullOrEmpty(userId)) { return null; }
			if (string.IsNullOrEmpty(accessToken)) { return null; }

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Facebook;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			return account;
		}

		public static NZAccount CreateAppleGameCenterAccount(string userId, 
			string publicKeyUrl, 
			string signature, 
			string salt,
			UInt64 timestamp)
		{
			if (string.IsNullOrEmpty(userId)) { return null; }
			if (string.IsNullOrEmpty(publicKeyUrl)) { return null; }
			if (string.IsNullOrEmpty(signature)) { return null; }
			if (string.IsNullOrEmpty(salt)) { return null; }

			// The Game Center proof fields are joined with ^ into the access token, so IsValid's
			// base check passes: "u", "g", "s" and 7 give "u^g^s^7". The fields are also stored
			// one by one for IsValid and ToString. The timestamp is not checked, so 0 is accepted.
			string accessToken = publicKeyUrl + "^" + signature + "^" + salt + "^" + timestamp.ToString();

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.AppleGameCenter;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;

            account[keyPublicKeyUrl] = publicKeyUrl;
            account[keySignature] = signature;
            account[keySalt] = salt;
            account[keyTimestamp] = timestamp;

			return account;
		}

		public static NZAccount CreateGSPAccount(string userId, string accessToken, string gspAppId, string gspAppSecret)
		{
			if (string.IsNullOrEmpty(userId)) { return null; }
			if (string.IsNullOrEmpty(accessToken)) { return null; }
			if (string.IsNullOrEmpty(gspAppId)) { return null; }
			if (string.IsNullOrEmpty(gspAppSecret)) { return null; }

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.GSP;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;

            account[keyGspAppId] = gspAppId;
            account[keyGspAppSecret] = gspAppSecret;

			return account;
		}

		public static NZAccount CreateSteamAccount(string userId, string accessToken)
		{
			if (string.IsNullOrEmpty(userId)) { return null; }
			if (string.IsNullOrEmpty(accessToken)) { return null; }

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Steam;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			return account;
		}
	}
}

/*
 * Holds a player's id, access token and expiry time in a string-keyed store inherited from
 * NZObject, and saves and loads that data as JSON in PlayerPrefs. Loading builds the object from
 * the parsed dictionary and returns it only if IsValid accepts it, so expired or incomplete data
 * is treated as absent. Saving writes the current dictionary under the same key the loader reads.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.SDK;
using UnityEngine;

namespace Valrinor.Internal
{
	[Serializable]
	public sealed class NZAuthData : NZObject<string, System.Object>
	{
		#region constructors
		/// <summary>
		/// Stores the expiry as a long; IsValid compares it with NZDateTime.GetMilliSeconds of the
		/// current UTC time, so it must be given in that same unit.
		/// </summary>
		internal NZAuthData(string playerId, string valrinorAccessToken, long expiryTime)
		{
			this[keyPlayerId] = playerId;
			this[keyValrinorAccessToken] = valrinorAccessToken;
			this[keyExpiryTime] = expiryTime;
		}
		
		/// <summary>
		/// Wraps a dictionary parsed from storage; nothing is checked here, which is why
		/// LoadFromPersistentStorage calls IsValid afterwards.
		/// </summary>
		internal NZAuthData(Dictionary<string, object> dic) : base(dic) { }
		#endregion

		#region public properties
		/// <summary>
		/// playerId has no setter, so it can only come from a constructor; a missing id reads as
		/// null and a missing expiry as 0.
		/// </summary>
		public string playerId
		{
			get { return this.GetValueOrDefault<string, string>(keyPlayerId, null); }
		}
		
		public string valrinorAccessToken
		{
			get { return this.GetValueOrDefault<string, string>(keyValrinorAccessToken, null); }
			set { this[keyValrinorAccessToken] = value; }
		}

		public long expiryTime
		{
			get { return this.GetValueOrDefault<string, long>(keyExpiryTime, 0); }
			set { this[keyExpiryTime] = value; }
		}
		#endregion // public properties

		#region internal methods
		/// <summary>
		/// The key is separate for each zone, server type and app. For example zone Z, Beta and app
		/// A give "VALRINOR_UNITY_AUTHDATA_Z_BETA_A". Any type other than Beta or Alpha maps to
		/// LIVE. Load, Remove and Save must build the key the same way. The method returns null
		/// when there is no entry, the text can't be parsed, or the data fails IsValid.
		/// </summary>
		internal static NZAuthData LoadFromPersistentStorage()
		{
			var serverZone = NZCore.instance.configuration.serverZone;
			
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta) {
				serverType = "BETA";
			} else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha) {
				serverType = "ALPHA";
			}
			
			var appId = NZCore.instance.configuration.appId;

			var key = "VALRINOR_UNITY_AUTHDATA_" + serverZone + "_" + serverType + "_" + appId;

			// With null as the default, a missing key is caught by the IsNullOrEmpty check below.
			var loadedStringData = UnityEngine.PlayerPrefs.GetString(key, null);
			if (string.IsNullOrEmpty(loadedStringData)) {
				return null;
			}

			var dictionary = NZJson.JsonToObject<Dictionary<string, object>>(loadedStringData);
			if (dictionary == null) {
				return null;
			}

			var authData = new NZAuthData(dictionary);
			if (authData.IsValid ()) {
				return authData;
			}

			return null;
		}

		internal static void RemovePersistentStorage()
		{
			var serverZone = NZCore.instance.configuration.serverZone;
			
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta) {
				serverType = "BETA";
			} else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha) {
				serverType = "ALPHA";
			}

			var appId = NZCore.instance.configuration.appId;

			var key = "VALRINOR_UNITY_AUTHDATA_" + serverZone + "_" + serverType + "_" + appId;

			// Writes null under the key instead of calling DeleteKey; LoadFromPersistentStorage
			// treats a null or empty read as no saved data.
			UnityEngine.PlayerPrefs.SetString(key, null);
		}
		
		internal bool SaveToPersistentStorage()
		{
			var serverZone = NZCore.instance.configuration.serverZone;
			
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta) {
				serverType = "BETA";
			} else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha) {
				serverType = "ALPHA";
			}
			
			var appId = NZCore.instance.configuration.appId;

			var key = "VALRINOR_UNITY_AUTHDATA_" + serverZone + "_" + serverType + "_" + appId;

			var dictionary = this.GetDictionary ();
			if (dictionary == null) {
				return false;
			}

			var dicJsonString = NZJson.ObjectToJson (dictionary);
			if (string.IsNullOrEmpty (dicJsonString)) {
				return false;
			}

			// PlayerPrefs.Save is not called, so the write reaches disk when Unity next flushes
			// PlayerPrefs, such as on a normal quit.
			UnityEngine.PlayerPrefs.SetString (key, dicJsonString);
			return true;
		}

		internal bool IsValid()
		{
			var tick = NZDateTime.GetMilliSeconds (DateTime.UtcNow);
			// The expiry must be strictly later than now: with now at 1000, an expiryTime of 1001
			// is valid and 1000 is not.
			if(!string.IsNullOrEmpty(playerId) && !string.IsNullOrEmpty(valrinorAccessToken) && expiryTime > tick) return true;
			return false;
		}
		#endregion // internal methods

		#region internal members
		static readonly string keyPlayerId = "playerId";
		static readonly string keyValrinorAccessToken = "valrinorAccessToken";
		static readonly string keyExpiryTime = "expiryTime";
		#endregion
	}
}

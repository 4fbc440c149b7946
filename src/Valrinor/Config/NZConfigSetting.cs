/*
 * Holds the app's configuration strings in a ScriptableObject asset edited in the Unity inspector,
 * and exposes them through get/set properties on one shared instance.
 */
using UnityEngine;

namespace Valrinor.Config
{
	public class NZConfigSetting :ScriptableObject
	{
		/// <summary>
		/// Serialized fields are stored in the asset; an unset field stays an empty string.
		/// </summary>
		[SerializeField]
		private string _appId = string.Empty;
		
		[SerializeField]
		private string _appSecret = string.Empty;
		
		[SerializeField]
		private string _appVersion = string.Empty;
		
		[SerializeField]
		private string _market = string.Empty;
		
		/// <summary>
		/// debugLevel and serverType are stored as plain text; nothing here checks or converts
		/// them.
		/// </summary>
		[SerializeField]
		private string _debugLevel = string.Empty;
		
		[SerializeField]
		private string _serverType = string.Empty;
		
		[SerializeField]
		private string _bundleId = string.Empty;
		
		[SerializeField]
		private string _iosSdkPath = string.Empty;
		
		[SerializeField]
		private string _aosBundleId = string.Empty;
		
		/// <summary>
		/// Not serialized, so it is never saved in the asset and starts at 0 whenever the object is
		/// loaded or created.
		/// </summary>
		private int _isUse;
	
		public int isUse {
			get {
				return _isUse;
			}
			set {
				_isUse = value;
			}
		}
		
		/// <summary>
		/// Setters change the cached shared object, so every later read through instance sees the
		/// new value.
		/// </summary>
		public string appId {
			get {
				return _appId;
			}
			set {
				_appId = value;
			}
		}
		
		public string appSecret {
			get {
				return _appSecret;
			}
			set {
				_appSecret = value;
			}
		}
	
		public string appVersion {
			get {
				return _appVersion;
			}
			set {
				_appVersion = value;
			}
		}
		
		public string market {
			get {
				return _market;
			}
			set {
				_market = value;
			}
		}
		
		public string debugLevel {
			get {
				return _debugLevel;
			}
			set {
				_debugLevel = value;
			}
		}
		
		public string serverType {
			get {
				return _serverType;
			}
			set {
				_serverType = value;
			}
		}
		
		public string bundleId {
			get {
				return _bundleId;
			}
			set {
				_bundleId = value;
			}
		}
	
		public string iosSdkPath {
			get {
				return _iosSdkPath;
			}
			set {
				_iosSdkPath = value;
			}
		}
		
		public string aosBundleId {
			get {
				return _aosBundleId;
			}
			set {
				_aosBundleId = value;
			}
		}
	
		/// <summary>
		/// Cached after the first read of instance.
		/// </summary>
		private static NZConfigSetting _instance;
		/// <summary>
		/// Loads "ValrinorConfiguration" from a Resources folder on first use. If none exists, an
		/// empty instance with every string empty is created and cached for the rest of the
		/// session. Unity only allows this on the main thread.
		/// </summary>
		public static NZConfigSetting instance {
			get	{
				if(NZConfigSetting._instance == null)
				{					
					NZConfigSetting._instance = Resources.Load("ValrinorConfiguration") as NZConfigSetting;
					if(NZConfigSetting._instance == null)
					{
						NZConfigSetting._instance = ScriptableObject.CreateInstance<NZConfigSetting>();
					}
				}
				return NZConfigSetting._instance;
			}
		}
	}//end of class ConfigSetting
}

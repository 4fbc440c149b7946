using UnityEngine;

using Valrinor.SDK;
using Valrinor.Common;

namespace Valrinor.Internal
{
	/// <summary>
	/// Device and locale details, read once through the Android bridge and cached for the life of
	/// the process.
	/// </summary>
	public sealed class NZSystemInternal
	{
		private static NZSystemInternal _instance = null;

		private string _deviceId;
		private string _countryCode;
		private string _languageCode;
		private string _deviceModel;
		private string _os;
		private string _osVersion;
		private string _serialNo;
		private string _telecom;
		private string _bundleId;

		/// <summary>
		/// Every value except networkType is read here once. Later locale or device changes are not
		/// seen until a new instance is made.
		/// </summary>
		internal NZSystemInternal()
		{
			_deviceId = GetDeviceID();
			_countryCode = GetCountryCode();
			_languageCode = GetLanguageCode();
			_deviceModel = GetDeviceModel();
			_os = GetOS();
			_osVersion = GetOSVersion();
			_serialNo = GetSerialNo();
			_telecom = GetTelecom();
			_bundleId = UnityEngine.Application.identifier;
		}

		/// <summary>
		/// Created on first access, so the first caller pays for the bridge calls.
		/// </summary>
		public static NZSystemInternal instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new NZSystemInternal();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Lets the bridge calls run at a chosen time instead of on first use. It does nothing if
		/// an instance already exists.
		/// </summary>
		public static void CreateInstance()
		{
			if(_instance == null)
			{
				_instance = new NZSystemInternal();
			}
		}

		private string GetDeviceID()
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			// Settings.Secure ANDROID_ID, read through the content resolver of the current Unity
			// activity.
			string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");

			// The id is encrypted before it is stored, and requests carry this encrypted value
			// instead of the raw ANDROID_ID.
			string did = NZAES256.Encrypt(android_id, "YOUR_AES_KEY");
			return did;
		}

		private string GetCountryCode()
		{
			AndroidJavaClass localeEl = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale = localeEl.CallStatic<AndroidJavaObject>("getDefault");
			string localeCountryCode = locale.Call<string>("getCountry");

			// An empty locale country is reported as "zz", so the country field is never empty.
			if(string.IsNullOrEmpty(localeCountryCode))
			{
				return "zz";
			}
			return localeCountryCode;
		}

		private string GetLanguageCode()
		{
			AndroidJavaClass localeEl = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale = localeEl.CallStatic<AndroidJavaObject>("getDefault");
			string localeCountryCode = locale.Call<string>("getLanguage");

			// Falls back to "en" when the locale has no language.
			if(string.IsNullOrEmpty(localeCountryCode))
			{
				return "en";
			}
			return localeCountryCode;
		}

		private string GetDeviceModel()
		{
			AndroidJavaObject build = new AndroidJavaObject("android.os.Build");
			string manufacture = build.GetStatic<string>("BRAND");
			string moldName = build.GetStatic<string>("MODEL");

			// Brand and model joined by one space, so brand "Acme" and model "X1" give "Acme X1".
			string deviceModel = manufacture + " " + moldName;
			return deviceModel;
		}

		private string GetOS()
		{
			// Fixed value, since the code reading the device fields runs only through the Android
			// bridge.
			return "android";
		}

		private string GetOSVersion()
		{
			AndroidJavaClass build = new AndroidJavaClass("android.os.Build$VERSION");
			return build.GetStatic<string>("RELEASE");
		}

		private string GetSerialNo()
		{
			AndroidJavaObject build = new AndroidJavaObject("android.os.Build");
			return build.GetStatic<string>("SERIAL");
		}

		private string GetTelecom()
		{
			// Always "unknown". No carrier lookup is made.
			return "unknown";
		}

		/**
		*	@brief 단말 고유의 유저 유일키를 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the unique user's unique key of the device.
		*
		*	[en] -->
		*/
		public string deviceId{ get { return _deviceId; } }

		/**
		*	@brief 단말 고유의 국가코드를 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the device's native country code.
		*
		*	[en] -->
		*/
		public string countryCode { get { return _countryCode; } }

		/**
		*	@brief 단말 고유의 언어코드를 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the device's unique language code.
		*
		*	[en] -->
		*/
		public string languageCode { get { return _languageCode; } }

		/**
		*	@brief [Android 전용] 단말 모델명을 리턴한다.
		*
		*	<!-- [en]
		*	@brief [Android only] Returns the device model name.
		*
		*	[en] -->
		*/
		public string deviceModel { get { return _deviceModel; } }

		/**
		*	@brief 단말 고유의 운영체제를 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the unique operating system of the device.
		*
		*	[en] -->
		*/
		public string os { get { return _os; } }

		/**
		*	@brief 단말 고유의 운영체제 버전을 리턴한다.
		*
		*	<!-- [en]
		*	@brief Returns the operating system version of the device.
		*
		*	[en] -->
		*/
		public string osVersion { get { return _osVersion; } }

		/// <summary>
		/// Checked again on every read, unlike the cached fields, so each request carries the
		/// current connection.
		/// </summary>
		public string networkType
		{
			get
			{
				try
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
						{
							return "cellular";
						}
						else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
						{
							return "wifi";
						}
						else if(Application.internetReachability == NetworkReachability.NotReachable)
						{
							return "none";
						}
					}
					// Any other platform, an unmatched reachability value or an exception all
					// report "wifi".
					return "wifi";
				}
				catch(System.Exception e)
				{
					NZDebug.Exception(e);
					return "wifi";
				}
			}
		}

		public string serialNo { get { return _serialNo; } }

		public string telecom{ get { return _telecom; } }

		public string bundleId{ get { return _bundleId; } }

	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values are read from a Resources asset. Setters fire the registered change callbacks only when a
/// value actually changes.
/// </summary>
public class WelvevioSettings : ScriptableObject {
	
	/// <summary>
	/// The name of the WelvevioSettings asset file.
	/// </summary>
	public const string welvevioSettingsAssetName = "WelvevioSettings";

	/// <summary>
	/// The path where the WelvevioSettings asset file is.
	/// Do not include the file name or extension in this constant.
	/// </summary>
	public const string welvevioSettingsPath = "WelvevioSDK/Resources";

	/// <summary>
	/// The extension that will be appended to the WelvevioSettings asset file name.
	/// This includes ".asset" in the case.
	/// </summary>
	public const string welvevioSettingsAssetExtension = ".asset";

    /// <summary>
    /// "0" is the unset default. The IsValid* checks reject null, empty and "0".
    /// </summary>
    [SerializeField]
    private string appId = "0";

    [SerializeField]
    private string appSecret = string.Empty;

    [SerializeField]
    private string gameNo = "0";

    [SerializeField]
    private bool testing = false;

    /// <summary>
    /// The default enables all four login types: 1|2|4|8 = 15.
    /// </summary>
    [SerializeField]
    private int enableLoginType = (int)(LoginType.Welvevio | LoginType.Facebook | LoginType.Google | LoginType.EasyRegister);
    
    private static WelvevioSettings instance;
    
    /// <summary>
    /// Instance of the WelvevioSettings object.
    /// </summary>
	public static WelvevioSettings Instance {
		get {
			if (instance == null) {
                // The result is cached, so a Resources asset added after this point is not picked
                // up.
                instance = Resources.Load(welvevioSettingsAssetName) as WelvevioSettings;

                if (instance == null) {
					// If not found, autocreate the asset object.
					instance = ScriptableObject.CreateInstance<WelvevioSettings>();
				}
			}
			return instance;
		}
    }

    /// <summary>
    /// Mutable shared instance of the WelvevioSettings asset.
    /// Returns null if no asset is loaded.
    /// </summary>
	public static WelvevioSettings NullableInstance {
		get  {
			// Returns null only while nothing is cached. Once Instance has created its fallback,
			// this returns that object too.
			if (instance == null) {
				instance = Resources.Load(welvevioSettingsAssetName) as WelvevioSettings;
			}
			return instance;
		}
	}

    public static string AppId {
        get {
            return Instance.appId;
        }
        set {
            if (Instance.appId != value) {
                Instance.appId = value;
                SettingsChanged();
            }
        }
    }

    public static bool IsValidAppId {
        get {
            return null != AppId && AppId.Length > 0 && ! AppId.Equals("0");	
        }
    }

    public static string AppSecret {
        get {
            return Instance.appSecret;
        }
        set {
            if (Instance.appSecret != value) {
                Instance.appSecret = value;
                SettingsChanged();
            }
        }
    }

    public static bool IsValidAppSecret {
        get {
            return null != AppSecret && AppSecret.Length > 0 && ! AppSecret.Equals("0");	
        }
    }

    public static string GameNo {
        get {
            return Instance.gameNo;
        }
        set {
            if (Instance.gameNo != value) {
                Instance.gameNo = value;
                SettingsChanged();
            }
        }
    }

    public static bool IsValidGameNo {
        get {
            return null != GameNo && GameNo.Length > 0 && ! GameNo.Equals("0");	
        }
    }

    public static bool Testing {
        get {
            return Instance.testing;
        }
        set {
            if (Instance.testing != value) {
                Instance.testing = value;
                SettingsChanged();
            }
        }
    }

    public static int EnableLoginType {
        get {
            return Instance.enableLoginType;
        }
        set {
            if (Instance.enableLoginType != value) {
                Instance.enableLoginType = value;
                SettingsChanged();
            }
        }
    }

    /// <summary>
    /// The values are single bits so they can be combined. EnableLoginType stores their OR as an
    /// int.
    /// </summary>
    public enum LoginType {
        Welvevio = 1,
        Facebook = 2,
        Google = 4,
        EasyRegister = 8
    }

    private static List<OnChangeCallback> onChangeCallbacks = new List<OnChangeCallback>();

    public delegate void OnChangeCallback();

    /// <summary>
    /// Duplicates are allowed, and a callback added twice runs twice per change. Unregister removes
    /// one occurrence only.
    /// </summary>
    public static void RegisterChangeEventCallback(OnChangeCallback callback) {

        onChangeCallbacks.Add(callback);
    }

    public static void UnregisterChangeEventCallback(OnChangeCallback callback) {

        onChangeCallbacks.Remove(callback);
    }

    private static void SettingsChanged() {

        // Callbacks run in registration order. An exception in one stops the rest and propagates
        // out of the setter after the value has already changed.
        onChangeCallbacks.ForEach(callback => {
            callback();
        });
    }
}

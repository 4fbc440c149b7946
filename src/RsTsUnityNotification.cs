//////////////////////////////////////////////////////////////////////////
// RsTsUnityNotification.cs
// 
// TsUnityNotification.cs 기반
// RS/RX 적용시 수정사항
// 
// 1. 현재 등록되어 있는 노티의 id를 저장하는 함수 추가
// 1-1. SaveNotification()
// 1-2. LoadNotification()
// 2. 현재 등록되어 있는 노티의 id를 저장하는 변수 추가
// - m_register
// 3. 기타 m_register에 등록 관리 코딩
// 
//////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;


/// <summary>
/// Static wrapper over a Java notification class reached through AndroidJavaClass. It also keeps
/// the ids it has scheduled in m_register and mirrors them to an XML file, so CancelAll can cancel
/// them in a later session.
/// </summary>
public class TsUnityNotification
{
    private static string m_iconSmall = "app_icon";
    public static string iconSmall
    {
        get
        {
            return m_iconSmall;
        }
        set
        {
            m_iconSmall = value;
        }
    }
    private static string m_iconLarge = "app_icon";
    public static string iconLarge
    {
        get
        {
            return m_iconLarge;
        }
        set
        {
            m_iconLarge = value;
        }
    }
    private static string m_soundName = string.Empty;
    public static string soundName
    {
        get
        {
            return m_soundName;
        }
        set
        {
            m_soundName = value;
        }
    }
    private static bool m_enableSound = false;
    public static bool enableSound
    {
        get
        {
            return m_enableSound;
        }
        set
        {
            m_enableSound = value;
        }
    }
    private static bool m_enableVibrate = false;
    public static bool enableVibrate
    {
        get
        {
            return m_enableVibrate;
        }
        set
        {
            m_enableVibrate = value;
        }
    }

    private static bool m_isSupportedStackNotification = false;
    public static bool isSupportedStackNotification
    {
        get
        {
            return m_isSupportedStackNotification;
        }
    }

    private static bool m_isSupportedInboxStyle = false;
    public static bool isSupportedInboxStyle
    {
        get
        {
            return m_isSupportedInboxStyle;
        }
    }

    private static string m_FullClassName = "com.toys.unitynotification.TsUnityNotification";
    private static string m_MainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
	/// <summary>
	/// Created lazily on the first call through either JavaClassCallStatic overload and reused
	/// afterwards.
	/// </summary>
	private static AndroidJavaClass m_javaclass = null;
	
	/// <summary>
	/// Separator between saved ids; LoadNotification splits on its first character only.
	/// </summary>
	const string PREF_SAPERATOR = "|";
	/// <summary>
	/// Ids taken to be scheduled; every change is written to disk at once.
	/// </summary>
	static HashSet<int> m_register = new HashSet<int>();
				
	public static void Init()
	{
        // Saved ids load first so CancelAll reaches notifications from an earlier session.
        // SetStyle then sends the current static icon, sound and flag values, so those setters
        // must be assigned before Init to take effect.
        LoadNotification();

		m_isSupportedStackNotification = JavaClassCallStatic<bool>("IsSupportedStackNotification");
		m_isSupportedInboxStyle = JavaClassCallStatic<bool>("IsSupportedInboxStyle");

		SetMainActivityClassName();

		SetStyle(iconLarge, iconSmall
				, m_soundName
				, enableVibrate, enableSound
				);
	}
	
	public static void SetMainActivityClassName(){
		
		JavaClassCallStatic("SetMainActivityClassName", m_MainActivityClassName);
	}
	
	public static void SetStyle(
		string iconL, string iconS
		, string soundName
		, bool vibrate, bool sound
		)
	{
		// The flags are inverted on the way to Java: true is sent as 0 and false as 1.
		JavaClassCallStatic("SetStyle", iconL, iconS
				, soundName
				, vibrate ? 0 : 1, sound ? 0 : 1
				);
	}
	
   
	public static void SetNotification(int groupid, int id
		, long delaySeconds, string title, string message, string ticker)
	{
		// The delay is converted to milliseconds for Java, so 90 seconds becomes 90000. Scheduling
		// an id that is already registered skips the save.
		JavaClassCallStatic("SetNotification", groupid, id, delaySeconds * 1000L
		                    , title, message, ticker
			);

		if (!m_register.Contains(id))
		{
			m_register.Add(id);

			SaveNotification();
		}
	}

	public static void CancelNotification(int id)
	{
		// The Java cancel is always sent, but only a registered id changes the set and triggers a
		// save.
		JavaClassCallStatic("CancelNotification", id);

		if (m_register.Contains(id))
		{
			m_register.Remove(id);

			SaveNotification();
		}
	}

	/// <summary>
	/// notice : 로드시 호출
	/// </summary>
	public static void CancelAll()
	{
		// Only ids in m_register are cancelled, so notifications scheduled under other ids stay.
		foreach (int noti_id in m_register)
		{
			JavaClassCallStatic("CancelNotification", noti_id);
		}

		m_register.Clear();

		SaveNotification();
	}

	static void JavaClassCallStatic(string methodName, params object[] args)
	{
		if (m_javaclass == null)
		{
			m_javaclass = new AndroidJavaClass(m_FullClassName);
		}

		if (m_javaclass != null)
		{
			m_javaclass.CallStatic(methodName, args);
		}
	}

	static T JavaClassCallStatic<T>(string methodName, params object[] args)
	{
		if (m_javaclass == null)
		{
			m_javaclass = new AndroidJavaClass(m_FullClassName);
		}

		if (m_javaclass != null)
		{
			// Returns default(T), which is false for the capability flags, when the class object
			// is null.
			return m_javaclass.CallStatic<T>(methodName, args);
		}

		return default(T);
	}

	/// <summary>
	/// notice : 현재 등록되어 있는 노티의 아이디를 로컬에 xml저장 
	/// </summary>
	static void SaveNotification()
	{
		RsLocalNotificationXml xml = new RsLocalNotificationXml();

		// An empty register saves an empty ids value, which LoadNotification treats as no ids. Ids
		// 3, 7 and 12 save as 3|7|12, in HashSet enumeration order.
		if (0 < m_register.Count)
		{
			string ids = string.Empty;

			foreach (int noti_id in m_register)
			{
				ids += string.IsNullOrEmpty(ids) ? noti_id.ToString() : PREF_SAPERATOR + noti_id.ToString();
			}

			xml.ids = ids;
		}

		string filepath = RsUtil.pathForDocumentsFile(Constants.FILE_LOCALNOTIFICATION);

		RsNetConstants.SaveXml<RsLocalNotificationXml>(filepath, xml);
	}

	/// <summary>
	/// notice : 등록되어 있는 노티의 아이디를 로컬에서 불러옴
	/// </summary>
	static void LoadNotification()
	{
		m_register.Clear();

		RsLocalNotificationXml xml = null;

		string filepath = RsUtil.pathForDocumentsFile(Constants.FILE_LOCALNOTIFICATION);

		if (File.Exists(filepath))
		{
			xml = RsNetConstants.LoadXml<RsLocalNotificationXml>(filepath);
		}

		if (xml == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(xml.ids))
		{
			return;
		}

		string[] noti_id = xml.ids.Split(new char[] { PREF_SAPERATOR[0] });

		if (noti_id == null)
		{
			return;
		}

		foreach (string noti_id_str in noti_id)
		{
			if (string.IsNullOrEmpty(noti_id_str))
			{
				continue;
			}

			// Convert.ToInt32 throws on text that is not a valid int, and catching here skips only
			// that entry so the rest still load.
			try
			{
				int noti_id_value = Convert.ToInt32(noti_id_str);

				if (!m_register.Contains(noti_id_value))
				{
					m_register.Add(noti_id_value);
				}
			}
			catch (Exception)
			{

			}
		}
	}
}


/// <summary>
/// notice : 현재 등록되어 있는 노티의 아이디 저장하기 위한 클래스
/// </summary>
public class RsLocalNotificationXml
{
	/// <summary>
	/// Holds the separator-joined id list as a single XML element.
	/// </summary>
	[XmlElementAttribute]  public string ids = string.Empty;
}

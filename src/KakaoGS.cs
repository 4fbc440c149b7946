/*
 * Bridges Unity to a static Java class on Android. The public methods forward their calls through
 * one shared AndroidJavaClass handle, and results come back later as Unity messages to the private
 * On... handlers. Those handlers record the init state and raise the matching public Action
 * fields. A single instance is created lazily on first access and cleared when destroyed.
 * InitKakao must run first, because it hands the Java side this object's name so those messages
 * can reach it.
 */
using System;
using UnityEngine;

public class KakaoGS : MonoBehaviour
{
	private static KakaoGS m_instance = null;

	public static KakaoGS Get 
	{
		get 
		{
			// The instance is made on first access on a new GameObject; OnDestroy resets the
			// field, so a later Get builds a fresh one.
			if(null == m_instance)
			{
				GameObject instance = new GameObject("KakaoGSManager");
				m_instance = instance.AddComponent<KakaoGS>();
			}
			return m_instance;
		}
	}

	void OnDestroy()
	{
		m_instance = null;
	}


	#region Callback
	public Action onInitSuccess;
	public Action onInitFail;
	public Action<string> onLoginSuccess;
	public Action onLoginFail;
	public Action<string> onPaymentSuccess;
	public Action onPaymentFail;
	public Action<string> onDebugLog;

	/// <summary>
	/// True only after OnInitSuccess has run; OnInitFail sets it back to false.
	/// </summary>
	public bool isInit { get { return m_isInit; } }
	private bool m_isInit = false;
	#endregion

	private AndroidJavaClass m_javaclass;

	#region KakaoGS Functions
	/// <summary>
	/// result callback -> OnInitSuccess, OnInitFail
	/// </summary>
	/// <param name="clientId">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="clientSecretKey">
	/// A <see cref="System.String"/>
	/// </param>
	public void InitKakao(string clientId, string clientSecretKey)
	{
		// The GameObject's name goes first so the Java side knows which object should receive the
		// result messages.
		JavaClassCallStatic("initKakao", this.name, clientId, clientSecretKey);
	}

	public void setAccessToken(string token)
	{
		JavaClassCallStatic("setAccessToken", token);
	}

	/// <summary>
	/// result callback -> OnLoginSuccess, OnLoginFail
	/// </summary>
	public void startLoginActivity()
	{
		JavaClassCallStatic("startLoginActivity");
	}

	/// <summary>
	/// result callback -> OnPaymentSuccess, OnPaymentFail, OnDebugLog
	/// </summary>
	/// <param name="itemId">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="payload">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="serviceCode">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="pahase">
	/// A <see cref="System.String"/>
	/// </param>
	public void startPaymentActivity(string itemId, string payload, string serviceCode, string pahase)
	{
		JavaClassCallStatic("startPaymentActivity", itemId, payload, serviceCode, pahase);
	}

	/// <summary>
	/// result callback -> OnPaymentSuccess, OnPaymentFail, OnDebugLog
	/// </summary>
	public void startPaymentListActivity()
	{
		JavaClassCallStatic("startPaymentListActivity");
	}
	#endregion

	#region UnityMsg
	/// <summary>
	/// Each handler takes one string, as Unity messages do; the failure handlers ignore it, and an
	/// Action with no subscribers is skipped.
	/// </summary>
	void OnInitSuccess(string sz)
	{
		m_isInit = true;
		if (onInitSuccess != null)
			onInitSuccess();
	}
	void OnInitFail(string sz)
	{
		m_isInit = false;
		if (onInitFail != null)
			onInitFail();
	}
	void OnLoginSuccess(string accessToken)
	{
		if (onLoginSuccess != null)
			onLoginSuccess(accessToken);
	}
	void OnLoginFail(string sz)
	{
		if (onLoginFail != null)
			onLoginFail();
	}
	void OnPaymentSuccess(string oderToken)
	{
		if (onPaymentSuccess != null)
			onPaymentSuccess(oderToken);
	}
	void OnPaymentFail(string sz)
	{
		if (onPaymentFail != null)
			onPaymentFail();
	}
	void OnDebugLog(string sz)
	{
		if (onDebugLog != null)
			onDebugLog(sz);
	}
	#endregion

	private void JavaClassCallStatic(string methodName, params object[] args)
	{
		// The Java class handle is created on the first call and reused for every later one.
		if (m_javaclass == null)
			m_javaclass = new AndroidJavaClass("com.kakaogame.shop.KakaoGSManager");

		if (m_javaclass != null)
			m_javaclass.CallStatic(methodName, args);
	}
}

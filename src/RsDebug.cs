/*
 * Filters, formats and passes on debug messages. Each Log, LogWarning and LogError variant ORs its
 * severity bit into the caller's eRsDebug category and asks IsDraw whether the combined flags pass
 * the shared static force and base masks. If they do, the message goes to the Unity console, then
 * to ShowPopUp, then to every OnAddConsoleLog subscriber. Because of the Conditional attributes,
 * calls to these methods are removed at compile time unless one of the listed symbols is defined.
 */
using UnityEngine;
using System.Collections.Generic;

public static class RsDebug
{
	public delegate void _OnAddConsoleLog( eRsDebug debugType, string log );
	/// <summary>
	/// Raised after each shown message with the caller's errType, not the flags combined with the
	/// severity bit; null when nobody has subscribed.
	/// </summary>
	public static _OnAddConsoleLog OnAddConsoleLog;

	/// <summary>
	/// Only the Log overload taking a category and a format adds here. Each message is keyed by the
	/// dictionary's count at that moment, so keys run 0, 1, 2 in arrival order, and nothing in this
	/// class removes entries.
	/// </summary>
	public static Dictionary<int, string> LogDict = new Dictionary<int, string>();

	/// <summary>
	/// A category passes through this mask only when every checked bit is set here. Starting at 0,
	/// nothing passes this way until bits are added, for example by the toggles in RsDebugOutput.
	/// </summary>
	public static eRsDebug	m_BaseDrawMask = 0;
	public static eRsDebug	BaseDrawMask
	{
		get
		{
			return m_BaseDrawMask;
		}

		set
		{
			m_BaseDrawMask	= value;
		}
	}

	/// <summary>
	/// InitForceDrawMask reapplies Critical | Error on the first property access, so a direct write
	/// to this public field before then is overwritten.
	/// </summary>
	public static eRsDebug	m_ForceDrawMask = eRsDebug.Error | eRsDebug.Critical;
	public static eRsDebug	ForceDrawMask
	{
		get
		{
			InitForceDrawMask();
			return m_ForceDrawMask;
		}

		set
		{
			// Initializing first keeps a later first read from replacing the assigned value with
			// the default.
			InitForceDrawMask();
			m_ForceDrawMask	= value;
		}
	}

	public static bool		m_InitDrawMask = false;
	/// <summary>
	/// Runs its body only once. The first call through either ForceDrawMask accessor resets the
	/// field and sets m_InitDrawMask, and later calls then do nothing.
	/// </summary>
	public static void		InitForceDrawMask()
	{
		if (m_InitDrawMask == false)
		{
			m_ForceDrawMask	= (eRsDebug.Critical | eRsDebug.Error);
			m_InitDrawMask	= true;
		}
	}

	/// <summary>
	/// Checks in priority order: any Editor bit hides the message, any bit shared with
	/// ForceDrawMask shows it, and otherwise BaseDrawMask must hold every bit. Take a category X
	/// without those bits. With the default masks, LogWarning(X) checks X | Warning, finds no force
	/// bit and is hidden by BaseDrawMask 0, while LogError(X) checks X | Error and is shown through
	/// the Error force bit.
	/// </summary>
	public static bool		IsDraw(eRsDebug checkError)
	{
		if ((checkError & eRsDebug.Editor) != 0)
		{
			return false;
		}

		if ((ForceDrawMask & checkError) != 0)
		{
			return true;
		}

		if ((BaseDrawMask & checkError) == checkError)
		{
			return true;
		}

		return false;
	}

	// 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void Log(string format, params System.Object[] param)
	{
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void Log(eRsDebug errType, string format, params System.Object[] param)
	{
		// Adding Normal means that, without a matching force bit, BaseDrawMask must hold both
		// Normal and the category.
		eRsDebug checkErr = errType | eRsDebug.Normal;
		if (IsDraw(checkErr) == false)
			return;

		// This check comes after IsDraw, so in a non-debug build a message that passes the masks
		// is still dropped before the console, popup, LogDict and subscribers.
		if (Debug.isDebugBuild == false)
			return;

		string outputString = format;
		// string.Format runs only when arguments are given, so a format with literal braces and no
		// arguments passes through unchanged. With arguments, a mismatched placeholder throws
		// FormatException here.
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.Log(string.Format("RsDebug {0}", outputString));

		// ShowPopUp gets the uncombined errType, so only a Critical bit supplied by the caller
		// reaches its check.
		ShowPopUp(errType, outputString, null);
		LogDict.Add( LogDict.Count, outputString );
		if ( OnAddConsoleLog != null )
			OnAddConsoleLog( errType, outputString );
	}

	// 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void Log(Object context, string format, params System.Object[] param)
	{
	}

	// 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void Log(eRsDebug errType, Object context, string format, params System.Object[] param)
	{
		// The context object goes to Unity's console call, which links the entry to that object.
		// This overload neither checks Debug.isDebugBuild nor adds to LogDict.
		eRsDebug checkErr = errType | eRsDebug.Normal;
		if (IsDraw(checkErr) == false)
			return;

		string outputString = format;
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.Log(string.Format("RsDebug {0}", outputString), context);
		
		ShowPopUp(errType, outputString, context);
		if ( OnAddConsoleLog != null )
			OnAddConsoleLog( errType, outputString );
	}

	//------------------------------------------------------------------------------------
	// 경고시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogWarning(string format, params System.Object[] param)
	{
	}

	// 경고시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogWarning(eRsDebug errType, string format, params System.Object[] param)
	{
		// Same flow with Warning as the severity bit, so BaseDrawMask must contain both Warning
		// and the category unless a force bit matches.
		eRsDebug checkErr = errType | eRsDebug.Warning;
		if (IsDraw(checkErr) == false)
			return;

		string outputString = format;
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.LogWarning(string.Format("RsDebug {0}", outputString));

		ShowPopUp(errType, outputString, null);
        if ( OnAddConsoleLog != null )
            OnAddConsoleLog(errType, outputString);
	}

	// 경고시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogWarning(Object context, string format, params System.Object[] param)
	{
	}

	// 경고시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogWarning( eRsDebug errType, Object context, string format, params System.Object[] param )
	{
		eRsDebug checkErr = errType | eRsDebug.Warning;
		if (IsDraw(checkErr) == false)
			return;

		if ( Debug.isDebugBuild == false )
			return;

		string outputString = format;
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.LogWarning( string.Format("RsDebug {0}", outputString), context );
		
		ShowPopUp( errType, outputString, context );
		if ( OnAddConsoleLog != null )
			OnAddConsoleLog( errType, outputString );
	}

	//------------------------------------------------------------------------------------
	// 에러시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogError(string format, params System.Object[] param)
	{
	}

	// 에러시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogError(eRsDebug errType, string format, params System.Object[] param)
	{
		// Error is a default force bit, so these messages show whatever BaseDrawMask holds, unless
		// the category carries an Editor bit or ForceDrawMask has changed.
		eRsDebug checkErr = errType | eRsDebug.Error;
		if (IsDraw(checkErr) == false)
			return;

		string outputString = format;
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.LogError(string.Format("RsDebug {0}", outputString));

		ShowPopUp(errType, outputString, null);
        if ( OnAddConsoleLog != null )
            OnAddConsoleLog(errType, outputString);
	}

	// 에러시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogError(Object context, string format, params System.Object[] param)
	{
	}

	// 에러시 출력.
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("SERVER_ALPHA")]
	[System.Diagnostics.Conditional("SERVER_DEV")]
	[System.Diagnostics.Conditional("SERVER_DEV_QA")]
	[System.Diagnostics.Conditional("SERVER_QA")]
	[System.Diagnostics.Conditional("SERVER_QA2")]
	public static void LogError( eRsDebug errType, Object context, string format, params System.Object[] param )
	{
		eRsDebug checkErr = errType | eRsDebug.Error;
		if (IsDraw(checkErr) == false)
			return;

		string outputString = format;
		if ( param != null && param.Length > 0 )
			outputString = string.Format(format, param);

		UnityEngine.Debug.LogError(string.Format("RsDebug {0}", outputString), context);
		
		ShowPopUp( errType, outputString, context );
		if ( OnAddConsoleLog != null )
			OnAddConsoleLog( errType, outputString );
	}


	// 팝업 제어.
	public static void ShowPopUp( eRsDebug errType, string printString, Object context )
	{
		// No window is opened here. While SafeValueTick.ApplicationIsPlaying is true and errType
		// contains Critical, the text goes to RsUtil.Fabric_Exception under a key built from its
		// hash code, so repeats of the same text share a key.
		if ( SafeValueTick.ApplicationIsPlaying && ( errType & eRsDebug.Critical ) == eRsDebug.Critical ) 
		{
			RsUtil.Fabric_Exception( string.Format("RsDebug.Critical = {0}", printString.GetHashCode()), printString, 2 );
		}
	}

	public static void Res_CriticalPopUp(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result) {
	}


	/// <summary>
	/// Formats like the Log variants but skips the masks, the build check and the Conditional
	/// attributes, so it reports whenever SafeValueTick.ApplicationIsPlaying is true.
	/// </summary>
	public static void Fabric_Critical_Exception(string format, params System.Object[] param)
	{
		if ( SafeValueTick.ApplicationIsPlaying )
		{
			string outputString = format;
			if ( param != null && param.Length > 0 )
				outputString = string.Format(format, param);

			RsUtil.Fabric_Exception(string.Format("RsDebug.Critical = {0}", outputString.GetHashCode()), outputString, 2);
		}
	}

	public static void OutputCurrentMask()
	{
		// Prints one warning per eRsDebug member whose bits are all in the mask; a member with
		// value 0 would always pass this test.
		eRsDebug[] debugValues = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
		for (int i = 0; i < debugValues.Length; i++)
		{
			// 기본 정보에서 사용하는 마스크
			if ((BaseDrawMask & debugValues[i]) == debugValues[i])
				UnityEngine.Debug.LogWarning(string.Format("BaseDrawMask = {0}", debugValues[i]));
		}
		// Reads the field directly, so this loop never triggers InitForceDrawMask.
		for (int i = 0; i < debugValues.Length; i++)
		{
			// 기본 정보에서 예외적으로 추가한 마스크
			if ((m_ForceDrawMask & debugValues[i]) == debugValues[i])
				UnityEngine.Debug.LogWarning(string.Format("ForceDrawMask = {0}", debugValues[i]));
		}
	}
}

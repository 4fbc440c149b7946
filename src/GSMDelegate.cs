/*
 * Receives a server message, logs its JSON form for packet debugging, then either deserializes it
 * into T and calls the handler at once (Immediate) or keeps the JSON for a later ExecuteLater call
 * (any other kind). Only the latest stored JSON survives, because a second message overwrites the
 * first.
 */
using ZenteDex.Network;

public class GSMDelegate<T> : IGSMDelegate where T : Gsm_Valrinor
{
	public string m_GSMName;
	private eGSMExecuteKind m_ExecuteKind;
	private GSMHandler<T> m_Function;
	private SafeString m_JsonSafeValue;
	private string m_JsonValue;

	public GSMDelegate(string gsmName, GSMHandler<T> func)
	{
		m_GSMName = gsmName;
		m_Function = func;
	}

	public void RecvMessage(object valueObj)
	{
		string json = RsNetFunction.ToJson(valueObj, false);
		RsNetwork.ClearPacketDebug(m_GSMName);
		RsNetwork.AddResPacketDebug(m_GSMName, json);

		if (m_ExecuteKind == eGSMExecuteKind.Immediate)
		{
			RsUtil.Fabric_Log(json);
			Execute(json);
		}
		else
		{
			m_JsonValue = json;
		}
	}

	public void Execute(string json)
	{
		m_Function(RsNetFunction.ToObject<T>(json));
	}

	/// <summary>
	/// Acts only in SaveValue mode; with nothing stored it still applies kindChange, so switching
	/// to another kind works whether or not a message arrived.
	/// </summary>
	public void ExecuteLater(bool clear = true, bool kindChange = false, eGSMExecuteKind nextKind = eGSMExecuteKind.Immediate)
	{
		if (m_ExecuteKind != eGSMExecuteKind.SaveValue)
			return;

		if (m_JsonValue == null)
		{
			if (kindChange)
				m_ExecuteKind = nextKind;
			return;
		}

		Execute(m_JsonValue);

		if (clear)
		{
			m_JsonValue = null;
			m_JsonSafeValue = null;
		}

		if (kindChange)
		{
			m_ExecuteKind = nextKind;
		}
	}

	public bool IsHaveValue()
	{
		return m_JsonValue != null;
	}

	public void SetExecuteKind(eGSMExecuteKind kind)
	{
		m_ExecuteKind = kind;
	}
}

/*
 * Carries command outcomes as a result code, a JSON body and string sub-parameters. RsCmdResult
 * builds the body itself. Given a response object, it stamps that object with retCode 200 and
 * client mode before serializing it. Given a bare code, it serializes a fresh Res_Base whose
 * retCode is the enum's integer value. RsLoginResult and RsCommandResult only hold data.
 */
using ZenteDex.GameData;
using System.Collections.Generic;

namespace ZenteDex.Network
{
	/// <summary>
	/// 커멘드 실행 결과
	/// </summary>
	public class RsCmdResult
	{		
		public Ref_CmdResult m_cmdResult = Ref_CmdResult.SUCCESS;
		public string 		m_datajsonString;
		public List<string> m_subParams = new List<string>();
		
		public RsCmdResult()
		{
			m_cmdResult = Ref_CmdResult.UNDEFINED_REQUEST;
		}

		public RsCmdResult(Res_Base obj)
		{
			m_cmdResult = Ref_CmdResult.SUCCESS;
			obj.retCode = 200;
			obj.isClientMode = true;
			m_datajsonString = RsNetFunction.ToJson(obj);
			// On this path sub-parameters are null, not an empty list, so readers must check
			// before enumerating.
			m_subParams = null;
		}

		public RsCmdResult(Ref_CmdResult cmdResult, params object[] subParams)
		{
			m_cmdResult = cmdResult;
			Res_Base body = new Res_Base();
			body.retCode = (int)cmdResult;
			body.isClientMode = true;

			m_datajsonString = RsNetFunction.ToJson(body);
			m_subParams.Clear();
			for (int i = 0; i < subParams.Length; i++)
				m_subParams.Add(subParams[i].ToString());
		}
	}

	public class RsLoginResult
    {
		public eRsNetLoginResult result;
		public string tokenID;
		public int data;
	}

    /// <summary>
    /// 커멘드 수행 결과
    /// </summary>
    public class RsCommandResult
    {
		public Ref_CmdResult cmdResult;
		public string data;
		public List<string> subParams;
    }
}

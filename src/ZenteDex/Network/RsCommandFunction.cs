using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// One request's answer on its way to the game: it reads the response, runs the common
    /// handlers and the request's own handler, and keeps the outcome for RsNetwork.
    /// Order: the base pre-common handler, the pre-common handler of the result code, then the
    /// request's handler unless the pre-common handler passed the answer through.
    /// ExecuteValrinorPostCommonResult later runs the base post-common handler and, unless the
    /// request's handler passed the answer through, the post-common handler of the result code.
    /// </summary>
    public class RsCommandFunction<RES, RESArgs> : IRsFunction
    {
        RsValrinorEvent<RES, RESArgs> m_ValrinorEvent;
        RsCommandEvent<RES, RESArgs> m_CommandEvent;
        RESArgs m_Args;
        bool m_UseRetry;

        RsBasePreCommonResponse m_BasePreCommon;
        RsBasePostCommonResponse m_BasePostCommon;
        RsPreCommonResult m_PreCommon;
        RsPostCommonResult m_PostCommon;

        Ref_CmdResult m_Result = Ref_CmdResult.UNDEFINED_REQUEST;
        RES m_Response;
        Res_ValrinorSubInfo m_SubInfo;
        string m_Description;
        List<string> m_SubParams = new List<string>();
        eCommonResponse m_HandlerResponse = eCommonResponse.NextExecute;

        bool m_IsExecuted;
        bool m_IsPostExecuted;
        readonly float m_ExpireTime;

        public RsCommandFunction(RsValrinorEvent<RES, RESArgs> res, RESArgs args, bool useRetry,
            RsBasePreCommonResponse basePreCommon, RsBasePostCommonResponse basePostCommon,
            RsPreCommonResult preCommon, RsPostCommonResult postCommon)
        {
            m_ValrinorEvent = res;
            m_Args = args;
            m_UseRetry = useRetry;
            m_BasePreCommon = basePreCommon;
            m_BasePostCommon = basePostCommon;
            m_PreCommon = preCommon;
            m_PostCommon = postCommon;
            m_ExpireTime = Time.realtimeSinceStartup + RsNetwork.TimeOutSeconds;
        }

        public RsCommandFunction(RsCommandEvent<RES, RESArgs> res, RESArgs args, bool useRetry,
            RsBasePreCommonResponse basePreCommon, RsBasePostCommonResponse basePostCommon,
            RsPreCommonResult preCommon, RsPostCommonResult postCommon)
            : this((RsValrinorEvent<RES, RESArgs>)null, args, useRetry, basePreCommon, basePostCommon, preCommon, postCommon)
        {
            m_CommandEvent = res;
        }

        public string ResDescription
        {
            get { return m_Description; }
        }

        /// <summary>
        /// The server's description of an error; a non-empty one is also the first sub parameter
        /// the common handlers get (a maintenance notice, for example).
        /// </summary>
        public void SetResDescription(string description)
        {
            m_Description = description;
            m_SubParams.Clear();
            if (!string.IsNullOrEmpty(description))
            {
                m_SubParams.Add(description);
            }
        }

        /// <summary>
        /// The server asked for the daily data to be refreshed first: the result is kept and no
        /// handler runs, RsNetwork sends the request again afterwards.
        /// </summary>
        public void RefreshSetting()
        {
            m_Result = Ref_CmdResult.REFRESHED_GAME_DATA;
            m_IsExecuted = true;
            m_IsPostExecuted = true;
        }

        public void Execute(Ref_CmdResult cmd)
        {
            ExecuteValrinor(cmd, null, null);
        }

        /// <summary>
        /// A reply of the client mode: its retCode is the result.
        /// </summary>
        public void Execute(string json)
        {
            Ref_CmdResult cmd = Ref_CmdResult.SUCCESS;
            Res_Base resBase = RsNetFunction.ToObject<Res_Base>(json);
            if (resBase != null && resBase.retCode != 0)
            {
                cmd = (Ref_CmdResult)resBase.retCode;
            }
            ExecuteValrinor(cmd, json, null);
        }

        public void Execute(Ref_CmdResult cmd, string json)
        {
            ExecuteValrinor(cmd, json, null);
        }

        public void ExecuteValrinor(Ref_CmdResult cmd, string json, Res_ValrinorSubInfo subInfo)
        {
            RES response = default(RES);
            if (!string.IsNullOrEmpty(json))
            {
                response = RsNetFunction.ToObject<RES>(json);
            }
            Run(cmd, response, subInfo);
        }

        public void ExecuteValrinorDic(Ref_CmdResult cmd, Dictionary<string, object> dic, Res_ValrinorSubInfo subInfo)
        {
            RES response = default(RES);
            if (dic != null)
            {
                response = RsNetFunction.ToObject<RES>(dic);
            }
            Run(cmd, response, subInfo);
        }

        void Run(Ref_CmdResult cmd, RES response, Res_ValrinorSubInfo subInfo)
        {
            m_IsExecuted = true;
            m_Result = cmd;
            m_Response = response;
            m_SubInfo = subInfo;

            if (m_BasePreCommon != null)
            {
                m_BasePreCommon(response as Res_Base, subInfo, m_UseRetry);
            }

            eCommonResponse preResponse = eCommonResponse.NextExecute;
            if (m_PreCommon != null)
            {
                preResponse = m_PreCommon(typeof(RES), cmd, m_SubParams, m_UseRetry);
            }

            if (preResponse == eCommonResponse.PassThrough)
            {
                m_HandlerResponse = eCommonResponse.PassThrough;
                return;
            }

            m_HandlerResponse = eCommonResponse.NextExecute;
            if (m_ValrinorEvent != null)
            {
                m_HandlerResponse = m_ValrinorEvent(cmd, response, m_Args, subInfo);
            }
            else if (m_CommandEvent != null)
            {
                m_HandlerResponse = m_CommandEvent(cmd, response, m_Args);
            }
        }

        public void ExecuteValrinorPostCommonResult()
        {
            if (m_IsPostExecuted)
            {
                return;
            }
            m_IsPostExecuted = true;

            if (m_BasePostCommon != null)
            {
                m_BasePostCommon(m_Response as Res_Base, m_SubInfo, m_UseRetry);
            }

            if (m_HandlerResponse == eCommonResponse.NextExecute && m_PostCommon != null)
            {
                m_PostCommon(typeof(RES), m_Result, m_SubParams, m_UseRetry);
            }
        }

        public bool IsExpired()
        {
            return !m_IsExecuted && Time.realtimeSinceStartup > m_ExpireTime;
        }

        public void TimeOut()
        {
            if (m_IsExecuted)
            {
                return;
            }
            ExecuteValrinor(Ref_CmdResult.SERVER_TIMEOUT, null, null);
            ExecuteValrinorPostCommonResult();
        }

        public Ref_CmdResult GetResult()
        {
            return m_Result;
        }

        public object GetResponse()
        {
            return m_Response;
        }
    }
}

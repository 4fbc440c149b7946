/*
 * Contract for a network call that runs from a command result, a JSON body or both, can expire or
 * time out, and returns its result and response.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public interface IRsFunction
    {
        void Execute(Ref_CmdResult cmd);
        void Execute(string json);
        void Execute(Ref_CmdResult cmd, string json);
        void ExecuteValrinor(Ref_CmdResult cmd, string json, Res_ValrinorSubInfo subInfo);

        bool IsExpired();
        void TimeOut();

        void ExecuteValrinorPostCommonResult();

        Ref_CmdResult GetResult();
        object GetResponse();
    }
}

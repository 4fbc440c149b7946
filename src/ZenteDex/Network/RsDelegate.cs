namespace ZenteDex.Network
{
    /// <summary>
    /// A registered request handler: reads the request of type REQ from its JSON and runs the
    /// handler on it.
    /// </summary>
    public class RsDelegate<REQ> : IRsDelegate
        where REQ : Req_Base
    {
        readonly RsHandler<REQ> m_Handler;

        public RsDelegate(RsHandler<REQ> handler)
        {
            m_Handler = handler;
        }

        public RsCmdResult Execute(string json)
        {
            REQ req = RsNetFunction.ToObject<REQ>(json);
            if (req == null || m_Handler == null)
            {
                return new RsCmdResult(ZenteDex.GameData.Ref_CmdResult.UNDEFINED_REQUEST, new object[] { typeof(REQ).ToString() });
            }
            return m_Handler(req);
        }
    }
}

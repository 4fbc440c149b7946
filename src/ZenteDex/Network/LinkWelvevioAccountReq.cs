namespace ZenteDex.Network
{
    /// <summary>
    /// Request to link an account, carrying the Welvevio, Facebook and Google ids.
    /// </summary>
    public class LinkWelvevioAccountReq : Req_Valrinor
    {
        public int welvevioUser;

        public string welvevioPid;

        public string fbUserId;

        /// <summary>
        /// This id has no matching field in CreateUserReq.
        /// </summary>
        public string googleUserId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/profile/linkWelvevioAccount";
            }
        }
    }
}

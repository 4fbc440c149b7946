/*
 * Request that carries an achievement id; its Url override returns a fixed achievement-finish
 * path.
 */
namespace ZenteDex.Network
{
    public class FinishAchievementReq : Req_Valrinor
    {
        public int achieveId;

        public override string Url
        { 
            get { return "myhome_game://v1/achievement/finish"; }
        }
    }
}

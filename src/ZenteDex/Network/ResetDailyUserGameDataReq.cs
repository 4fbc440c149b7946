/*
 * Parameterless request to the gamedata/dailyReset route that resets daily user game data.
 */
namespace ZenteDex.Network
{
    public class ResetDailyUserGameDataReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/gamedata/dailyReset";
            }
        }
    }
}

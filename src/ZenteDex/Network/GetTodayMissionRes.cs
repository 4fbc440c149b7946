/*
 * Carries the user's daily mission info returned from mission/get.
 */
namespace ZenteDex.Network
{
    public class GetTodayMissionRes : Res_Valrinor
    {
        public const long serialVersionUID = 419148072334432771L;

        public UserDailyMissionInfo userDailyMissionInfo;
    }
}

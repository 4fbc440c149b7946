/*
 * Request that saves tutorial progress at savePointId through the tutorial/save route.
 */
namespace ZenteDex.Network
{
    public class SaveTutorialReq : Req_Valrinor
    {
        public int savePointId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/tutorial/save";
            }
        }
    }
}

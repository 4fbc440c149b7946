/*
 * Request to set passwords on food field objects, each given as a SetPasswordFoodObject.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SetFoodPasswordReq : Req_Valrinor
    {
        public List<SetPasswordFoodObject> foodObjects;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/food/password/set";
            }
        }
    }
}

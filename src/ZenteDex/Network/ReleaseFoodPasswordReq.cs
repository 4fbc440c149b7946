/*
 * Request to remove the password from each food field object listed in fieldObjectIds.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ReleaseFoodPasswordReq : Req_Valrinor
    {
        public List<long> fieldObjectIds;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/food/password/release";
            }
        }
    }
}

/*
 * Resulting food field objects, keyed by long id, after the passwords are set.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SetFoodPasswordRes : Res_Valrinor
    {
        public const long serialVersionUID = 5276601998418420105L;

        public Dictionary<long, UserFieldObject> fieldObjects;
    }
}

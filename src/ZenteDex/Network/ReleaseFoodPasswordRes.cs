/*
 * Resulting field objects, keyed by long id, after the password release.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ReleaseFoodPasswordRes : Res_Valrinor
    {
        public const long serialVersionUID = 3857191191730954943L;

        public Dictionary<long, UserFieldObject> fieldObjects;
    }
}

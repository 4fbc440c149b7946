/*
 * Ampoule result: the fieldSeq, stack items changed by using the ampoules, and updated field
 * objects keyed by long id.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UseAmpouleFarmObjectRes : Res_Valrinor
    {
        public const long serialVersionUID = 2564363967676723154L;

        public int fieldSeq;
        public ModifiedInfo<int, UserStackItem> stackItemInfo;
        public Dictionary<long, UserFieldObject> updatedUserFieldObjects;
    }
}

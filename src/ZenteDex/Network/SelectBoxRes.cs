/*
 * Select box result, shaped like the random box result: rewards given plus changed stack and
 * dressroom items.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SelectBoxRes : Res_Valrinor
    {
        public const long serialVersionUID = 7531250199053936150L;

        public List<GivenReward> givenRewards;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedUserDressroomItems;
    }
}

/*
 * Random box result: the rewards given, plus stack and dressroom items changed by opening the box.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class OpenRandomBoxRes : Res_Valrinor
    {
        public const long serialVersionUID = 2156789505318757639L;

        public List<GivenReward> givenRewards;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedUserDressroomItems;
    }
}

/*
 * Reply with a UserProfile and the dressroom items the player has equipped.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetProfileRes : Res_Valrinor
    {
        public UserProfile profile;

        public List<UserDressroomItem> equipedDressroomItems;
    }
}

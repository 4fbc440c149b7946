/*
 * One page of guest book entries as a list.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetGuestBooksRes : Res_Valrinor
    {
        public List<GuestBook> guestBooks;
    }
}

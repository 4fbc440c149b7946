/*
 * Reply mapping int ids to UserCollectionBookItem. Because serialVersionUID is a const, it is
 * static and not part of each instance.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetUserCollectionBookItemRes : Res_Valrinor
    {
		public const long serialVersionUID = 507232240426744403L;

        public Dictionary<int, UserCollectionBookItem> userCollectionBookItems;
    }
}

/*
 * Single claim result: the benefit received, updated money, experience and level, plus stack and
 * dressroom items added by the claim.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetAttachedBenefitRes : Res_Valrinor
    {
        public AttachedBenefit attachedBenefit;

        public UserMoney userMoney;

        public long userExp;

        public int userLevel;

        public Dictionary<int, UserStackItem> additionalUserStackItem;

        public Dictionary<long, UserDressroomItem> additionalUserDressroomItem;
    }
}

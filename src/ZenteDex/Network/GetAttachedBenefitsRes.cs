/*
 * Batch claim result: received benefits, failedMessageIds, and the same money, experience, level
 * and added item fields as the single claim result.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetAttachedBenefitsRes : Res_Valrinor
    {
        public List<AttachedBenefit> attachedBenefits;
        public List<string> failedMessageIds;
        public UserMoney userMoney;
        public long userExp;
        public int userLevel;
        public Dictionary<int, UserStackItem> additionalUserStackItem;
        public Dictionary<long, UserDressroomItem> additionalUserDressroomItem;
    }
}

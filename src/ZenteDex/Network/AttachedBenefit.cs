/*
 * Pairs a message id with an item id and amount, an outcome from the three-value State enum, and
 * an item-add result.
 */
using System;

namespace ZenteDex.Network
{
    public class AttachedBenefit
    {
        public enum State
        {
            success,
            notEnoughSace,    // 인벤토리(창고) 공간 부족
            fail
        }

        public String messageId;
        public Int32 itemId;
        public Int32 itemAmount;
        public AttachedBenefit.State state;
        public AddingUserItemResult addingUserItemResult;
    }
}

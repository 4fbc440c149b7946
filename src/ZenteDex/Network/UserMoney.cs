/*
 * Balances: gold and mPoint as longs; heart, free cash and paid cash as ints.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class UserMoney
    {
        public long gold;
        public int heart;
        public int cashFree;
        public int cashPay;
        public long mPoint;
    }
}

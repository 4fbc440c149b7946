/*
 * Gift record: a sequence, a present shop id, sender and receiver ids, message ids, message text,
 * a time and a payment transaction id.
 */
using UnityEngine;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    public class UserPresentHistory 
    {
        public const long serialVersionUID = 4402177485802130706L;

        public long seq;
        public int presentShopId;
        public string senderId;
        public string receiverId;
        public string presentMessageId;
        public string bonusMessageId;
        public string message;
        public long regTime;
        public long paymentTxId;
    }
}

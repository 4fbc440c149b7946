/*
 * Food table entry: field object id, order number, owner and eater ids, and a time.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserFoodTable
    {
        public long userFieldObjectId;
        public int orderNo;
        public string ownerId;
        public string eaterId;
        public long regTime;
    }
}

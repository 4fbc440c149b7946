/*
 * A CommonUserRequest with a string id (UserNpcRequest uses a long id), requester and completer
 * ids, item, count, price, fee and share time.
 */
namespace ZenteDex.Network 
{
	public class UserPlayerRequest : CommonUserRequest
	{
        public string id;
        public string requester;
        public string completer;
        public int itemId;
        public int itemCount;
        public long unitPrice;
        public long fee;
        public long shareTime;
	}
}

/*
 * A CommonUserRequest with a long id and a request data id.
 */
namespace ZenteDex.Network
{
    public class UserNpcRequest : CommonUserRequest
    {
        public long id;
        public int requestDataId;
    }
}

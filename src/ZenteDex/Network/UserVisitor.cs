/*
 * Has no fields; its only member is an empty public constructor.
 */
namespace ZenteDex.Network 
{
	public class UserVisitor
	{
        public UserVisitor()
		{
        }
	}
}

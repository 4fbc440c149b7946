/*
 * Holds an error report's message, stack trace, sender, command and JSON as strings.
 */
namespace ZenteDex.Network
{
	public class HttpPostError
	{
		public string message;
		public string stackTrace;
		public string ip;
		public string account;
		public string nickName;
		public string cmd;
		public string jsonData;

		public HttpPostError()
		{
		}
	}
}

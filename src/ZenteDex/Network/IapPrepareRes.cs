/*
 * Response holding a single developerPayload string.
 */
namespace ZenteDex.Network
{
	public class IapPrepareRes : Res_Valrinor
	{
		public const long serialVersionUID = 7946131568557424507L;

		public string developerPayload;
	}
}

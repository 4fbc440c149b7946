/*
 * Response type that declares no members of its own.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class IapCancelRes : Res_Valrinor
	{
	}
}

/*
 * Actions after a command result, from None (zero) to ReLogin (four); Max is five.
 */
namespace ZenteDex.GameData
{
	public enum Type_CmdResultAction
	{
		None = 0,
		OnlyPopup,
		Retry,
		ReConnect,
		ReLogin,

		Max
	}
}

/*
 * Message box button layouts, from None (zero) to InputOkCancel (five); Max is six.
 */
namespace ZenteDex.GameData
{
	public enum Type_MessageBoxKind
	{
		None = 0,
		Ok,
		Cancel,
		OkCancel,
		YesNoCancel,
		InputOkCancel,

		Max
	}
}

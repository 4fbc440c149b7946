/*
 * Eight shortcut actions numbered one to eight after NONE (zero); Max is nine.
 */
namespace ZenteDex.GameData
{
	public enum Type_ShortcutType
	{
		NONE = 0,
		ITEMSHORTCUT,
		OPENUI,
		UPGRADESHORTCUT,
		ZONEOPENUI,
		EXTERNALLINK,
		FARMINNSHORTCUT,
		GAMEFEEDUI,
		MOVEFIELD,

		Max
	}
}

/*
 * Seven farm kinds follow NOFARMTYPE (zero), so Max is eight; NONE and DEFAULT are other names for
 * NOFARMTYPE.
 */
namespace ZenteDex.GameData
{
	/// <summary>
	/// 농장 타입
	/// </summary>
	public enum Type_FarmType
	{
		NOFARMTYPE = 0,
		ONETOONETYPE,
		ONETOMULTITYPE,
		CONSUMETYPE,
		COLLECTTYPE,
		USEITEMTYPE,
		RESERVETYPE,
		RESERVEUSEITEMTYPE,
		Max,
		NONE = NOFARMTYPE,
		DEFAULT = NOFARMTYPE,

	}
}

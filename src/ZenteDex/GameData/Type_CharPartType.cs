/*
 * Seven character parts numbered zero to six; Max is seven.
 */
namespace ZenteDex.GameData
{
	public enum Type_CharPartType
	{
		EYECOLOR = 0,
		HAIRSKIN,
		HAIRCOLOR,
		CLOTHESSKIN,
		BODYCOLOR,
		FACESKIN,
		BODYTYPE,

		Max,
	}
}

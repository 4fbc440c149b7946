/*
 * Base kinds sit at 0 and 1 and default kinds from 100, so Max is 103.
 */
namespace ZenteDex.GameData
{
	public	enum	Type_FlatColorType
	{
		FCSYSTEM = 0,
		FCOBJECT,
		FCSYSTEMDEFAULT = 100,
		FCOBJECTDEFAULT,
		FCFIELDTILE,

		Max
	}

}

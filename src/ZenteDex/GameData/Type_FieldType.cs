/*
 * Three field kinds numbered zero to two; Regular is Room; Max is three.
 */
using System.Xml.Serialization;

namespace ZenteDex.GameData
{
	public	enum	Type_FieldType
	{
		Field = 0,
		Square,
		Room,
		
		Max,
		Regular = Room,
	}

}

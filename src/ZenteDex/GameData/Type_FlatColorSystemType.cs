/*
 * Two placement states, CANPUT (zero) and CANNOTPUT (one); Max is two.
 */
namespace ZenteDex.GameData
{
	public	enum	Type_FlatColorSystemType
	{
		CANPUT = 0,			//설치 가능
		CANNOTPUT,

		Max
	}

}

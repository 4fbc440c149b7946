/*
 * Square object icons are numbered 0 (RovinShop) to 9 (PetBush); Max is 10.
 */
using ZenteDex;

namespace ZenteDex.GameData
{
	public enum Ref_SquareObjectIcon
	{        
        RovinShop,
		RovinCrafting,		
		ExchangeShop,
		SquareLuckyBox,
		Market,
		Request,
		Bench,
        Stump,
        ToHome,
        PetBush,
		Max,
	}
}

/*
 * Repeats the dye request's fields and adds the resulting colorId.
 */
namespace ZenteDex.Network
{
	public class ItemChangeColorRes : Res_Valrinor
	{
		public int dyeItemId;

		public long dressroomItemId;

		public bool dyeColorA;

		public int colorId;
	}
}

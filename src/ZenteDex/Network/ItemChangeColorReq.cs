/*
 * Request to dye dressroom item dressroomItemId with dye dyeItemId; a dyeColorA flag is sent too.
 */
namespace ZenteDex.Network
{
	public class ItemChangeColorReq : Req_Valrinor
	{
		public int dyeItemId;

		public long dressroomItemId;

		public bool dyeColorA;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/change/color";
			}
		}
	}
}

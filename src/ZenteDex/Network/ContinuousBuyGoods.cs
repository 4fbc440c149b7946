/*
 * Plain data: item id and value, long total price, zone sequence, parent id, x/y position and a
 * flip flag.
 */
namespace ZenteDex.Network
{
	public class ContinuousBuyGoods
	{
		public const long serialVersionUID = -9133483406232185187L;
		public int itemId;
		public int itemValue;
		public long totalItemPrice;
		public int zoneSeq;
		public long parentId;
		public int posX;
		public int posY;
		public bool isFlip;
		
	}
}

/*
 * Describes one box: id, sort index, sale rate, icon tag, show flag, and a useDate flag beside
 * long start and end times.
 */
namespace ZenteDex.Network
{
	public class LuckyBox
	{
		public int id;
		public int sortIndex;
		public int saleRate;
		public int iconTag;
		public bool show;
		public bool useDate;
		public long startTime;
		public long endTime;
	}
}

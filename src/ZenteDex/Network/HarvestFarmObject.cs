/*
 * Names a field object by 64-bit id, together with an int second offset.
 */
namespace ZenteDex.Network
{
	public class HarvestFarmObject
	{
		public long fieldObjectId;
		public int offsetSecond;
	}
}

/*
 * Zone within a field: sequences, zone and group ids, and wall and floor skin item ids.
 */
namespace ZenteDex.Network 
{
	public class UserZone
	{
        public const long serialVersionUID = -7430798943372548668L;

        public int zoneSeq;
        public int fieldSeq;
        public int zoneId;
        public int zoneGroupId;
        public int wallSkinItemId;
        public int floorSkinItemId;
    }
}

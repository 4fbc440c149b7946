/*
 * Links a field object id to a used ampoule item id and an offset in seconds.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class UsedAmpouleFarmObject
    {
        public long fieldObjectId;
        public int usedAmpouleItemId;
        public int offsetSecond;
    }
}

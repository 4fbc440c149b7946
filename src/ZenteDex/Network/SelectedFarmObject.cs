/*
 * Links a field object id to a chosen farm data id and an offset in seconds.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class SelectedFarmObject
    {
        public long fieldObjectId;
        public int selectedFarmDataId;
        public int offsetSecond;
    }
}

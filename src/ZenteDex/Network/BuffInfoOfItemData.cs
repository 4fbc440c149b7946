/*
 * Holds one buff entry for item data as three integer fields.
 */
namespace ZenteDex.Network
{
    public class BuffInfoOfItemData
    {
        public int buffId;
        public int buffType;
        public int buffValue;
    }
}

/*
 * Skin item for one zone, with the kind of skin given as a Type_ItemPlaceSkinType.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class ZoneSkinInfo
    {
        public const long serialVersionUID = 1767131000866434767L;

        public int zoneSeq;
        public Type_ItemPlaceSkinType type;
        public int skinItemId;
    }
}

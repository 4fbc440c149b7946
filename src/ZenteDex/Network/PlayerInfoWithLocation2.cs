/*
 * PlayerInfo2 plus x and y fields, kept alongside the inherited Location2 field.
 */
using ZenteDex.Network;

namespace ZenteDex.Network
{
    public class PlayerInfoWithLocation2 : PlayerInfo2
    {
        public const long serialVersionUID = -286263891238309372L;

        public int locationX;
        public int locationY;
    }
}

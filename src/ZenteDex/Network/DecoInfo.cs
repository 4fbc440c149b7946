/*
 * Seven decoration values: used, current and max points, total and filled tile counts, a bonus
 * rate and a Single complexity.
 */
using System;

namespace ZenteDex.Network
{
    public class DecoInfo
    {
        public Int32 usedDecoPoint;
        public Int32 totalTileCount;
        public Int32 filledTileCount;
        public Int32 decoBonusRate;
        public Int32 maxDecoPoint;
        public Single fieldComplexity;
        public Int32 currentDecoPoint;
    }
}

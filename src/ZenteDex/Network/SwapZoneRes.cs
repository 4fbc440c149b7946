/*
 * Zone swap result reporting both sides: the home and room field seqs, their fields, their zones
 * keyed by int, and their field object changes, plus the decoration info.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SwapZoneRes : Res_Valrinor
    {
        public const long serialVersionUID = 2164794982004799960L;

        public int myhomeFieldSeq;

        public int roomFieldSeq;

        public DecoInfo decoInfo;

        public UserField myhomeField;

        public UserField roomField;

        public Dictionary<int, UserZone> myhomeFieldZones;

        public Dictionary<int, UserZone> roomFieldZones;

        public ModifiedInfo<long, UserFieldObject> myhomeFieldObjects;

        public ModifiedInfo<long, UserFieldObject> roomFieldObjects;
    }
}

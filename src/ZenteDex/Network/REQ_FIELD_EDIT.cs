/*
 * Carries one batched edit of the field named by FieldUniqueKey. Placements, moves, sales and
 * returns of field objects, inventory items and zone skin items go in separate arrays, so one
 * request can describe all of them.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_FIELD_EDIT : Req_Base {
        public int FieldUniqueKey;
        public RsPacketFieldObjectKeyPair[] FieldObjectKeyPairs;
        public RsPacketInvenToFieldObject[] InvenToFieldObjects;
        public RsPacketFieldObjectToInven[] FieldObjectToInvens;
        public RsPacketInvenStackItemSell[] InvenStackItemSells;
        public RsPacketInvenUniqItemSell[] InvenUniqItemSells;
        public RsPacketFieldObjectSell[] FieldObjectSells;
        public RsPacketFieldObjectMove[] FieldObjectMoves;

        // zone skin items
        public RsPacketInvenToZoneSkinItem[] InvenToZoneSkinItems;
        public RsPacketZoneToInvenSkinItem[] ZoneToInvenSkinItems;
        public RsPacketZoneToSellSkinItem[] ZoneToSellSkinItems;
    }
}

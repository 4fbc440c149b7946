/*
 * Drives one room zone's skin-edit slot, a wall button and a floor button placed over the zone on
 * screen. SetArea records the zone id, its unique key and the area, and for a wall area a world
 * anchor that Update projects to UI each frame while skin edit is shown. init, run from Start,
 * creates empty wall and floor skin items and then loads the zone's current icons using MyZoneId
 * and MyZoneUniqueKey, so those need setting before it runs. The click and drag handlers fetch the
 * manager's pending inventory item and either install it into an empty slot or ask
 * RsFieldSkinManager to replace the current skin, only on the side whose indicator is active.
 */
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
    public class RsUIRoomSkinSlot : MonoBehaviour
    {
        public UIButton ItemSlot_Wall;
        public UIButton ItemSlot_Floor;
        /// <summary>
        /// Marks which side is ready to receive the pending item. The three indicator methods keep
        /// at most one of these true.
        /// </summary>
        public bool Show_Indicator_Wall;
        public bool Show_Indicator_Floor;
        public GameObject Indicator_Wall;
        public GameObject Indicator_Floor;
        public RsUIButton button_Wall;
        public RsUIButton button_Floor;
        /// <summary>
        /// Stays -1 until SetArea; the lazy area lookups use it.
        /// </summary>
        public int MyZoneId = -1;
        /// <summary>
        /// Stamped onto every skin item this slot sends to the manager.
        /// </summary>
        public int MyZoneUniqueKey = -1;
        /// <summary>
        /// Current wall skin. SetItemSlot_Wall treats an Item_ID of 0 as an empty slot and a
        /// positive one as a skin to replace.
        /// </summary>
        public ZenteDex.GameContext.CDSkinItem skinItem_Wall;
        public ZenteDex.GameContext.CDSkinItem skinItem_Floor;
        /// <summary>
        /// World anchor for the slot. Zero means unset, and Update then leaves the position alone;
        /// only a wall area sets it.
        /// </summary>
        private Vector3 SlotPos = Vector3.zero;
        private RsFieldArea mArea_Wall, mArea_Floor;
        /// <summary>
        /// Cached after the first successful zone lookup. If the zone is not found it returns null
        /// and tries the lookup again on the next access.
        /// </summary>
        private RsFieldArea area_Wall
        {
            get
            {
                if (mArea_Wall == null)
                {
                    RsFieldZone zone;
                    if (RsFieldTileMgr.Get.GetFieldZone(MyZoneId, out zone))
                        mArea_Wall = zone.GetFieldArea(eRsFieldAreaKind.Wall);
                }
                return mArea_Wall;
            }
        }

        private RsFieldArea area_Floor
        {
            get
            {
                if (mArea_Floor == null)
                {
                    RsFieldZone zone;
                    if (RsFieldTileMgr.Get.GetFieldZone(MyZoneId, out zone))
                        mArea_Floor = zone.GetFieldArea(eRsFieldAreaKind.Floor);
                }
                return mArea_Floor;
            }
        }

        private void Update()
        {
            // Re-projects each frame because the camera can move while skin edit is shown.
            if (RsFieldSkinManager.instance.isShowSkinEdit == true && SlotPos != Vector3.zero)
            {
                var pos = RsUtil.CalcWorldToNgui(SlotPos);
                SetPosition(pos);
            }
        }

        /// <summary>
        /// area must not be null because its Info is read. A floor area does not set SlotPos, so
        /// only a wall area gives the slot a screen position.
        /// </summary>
        public void SetArea(int zoneId, RsFieldArea area)
        {
            MyZoneId = zoneId;
            MyZoneUniqueKey = ZenteDex.GameContext.CDEditMode.Get.EditField.GetZoneUniqueKeyByID(zoneId);

            if (area.Info.AreaKind == eRsFieldAreaKind.Wall)
            {
                mArea_Wall = area;
                SlotPos = GetSlotPos(area.Info.StartCoord, area.Info.Mid1);
            }
            else if (area.Info.AreaKind == eRsFieldAreaKind.Floor)
            {
                mArea_Floor = area;
            }
        }

        public RsFieldArea GetArea(eRsFieldAreaKind kind)
        {
            RsFieldArea area = null;
            if (kind == eRsFieldAreaKind.Wall)
                area = area_Wall;
            else if (kind == eRsFieldAreaKind.Floor)
                area = area_Floor;

            return area;
        }

        public ZenteDex.GameContext.CDSkinItem GetSkinItem(eRsFieldAreaKind kind)
        {
            // A fresh item is returned, so callers can change it without touching the slot's own
            // items. For a kind that is neither wall nor floor, it carries only the zone key.
            ZenteDex.GameContext.CDSkinItem skinItem = new ZenteDex.GameContext.CDSkinItem();

            if (kind == eRsFieldAreaKind.Wall)
            {
                ZenteDex.Network.RsNetFunction.CopyTo(skinItem, skinItem_Wall);
                skinItem.Item_ID = skinItem_Wall.Item_ID;
                // The wall side maps to the ceiling skin type.
                skinItem.placeSkinType = Type_ItemPlaceSkinType.CEILINGSKIN;
            }
            else if (kind == eRsFieldAreaKind.Floor)
            {
                ZenteDex.Network.RsNetFunction.CopyTo(skinItem, skinItem_Floor);
                skinItem.Item_ID = skinItem_Floor.Item_ID;
                skinItem.placeSkinType = Type_ItemPlaceSkinType.FLOORSKIN;
            }

            skinItem.Zone_UniqueKey = MyZoneUniqueKey;
            return skinItem;
        }

        /// <summary>
        /// Midpoint of the two tiles' world positions, for example (0,0,0) and (4,2,0) give
        /// (2,1,0).
        /// </summary>
        public Vector3 GetSlotPos(TileCoord coord1, TileCoord coord2)
        {
            Vector3 pos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord1, eRsFieldZValue.Zero);
            Vector3 pos2 = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord2, eRsFieldZValue.Zero);

            return (pos + pos2) * 0.5f;
        }

        void Start()
        {
            init();
        }

        void OnEnable()
        {
        }

        public void init()
        {
            // The items must exist before SetSlotIconByZone, which copies zone data into them.
            skinItem_Wall = new ZenteDex.GameContext.CDSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
            skinItem_Floor = new ZenteDex.GameContext.CDSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
            // Both buttons start hidden; only a side with an existing skin gets shown again below.
            ItemSlot_Wall.gameObject.SetActive(false);
            ItemSlot_Floor.gameObject.SetActive(false);
            SetDeActive_Indicators();

            SetSlotIconByZone();
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        public void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        /// <summary>
        /// When the wall side is active, this slot becomes the selected one and its wall item is
        /// cleared before the pending item is applied. Otherwise the bottom inventory opens,
        /// filtered to skin items and scrolled to ceiling skins.
        /// </summary>
        public void OnClickWall_Empty()
        {
            if (Show_Indicator_Wall == true)
            {
                RsFieldSkinManager.instance.selectedSkinSlot = this;
                skinItem_Wall.Clear();
                ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
                if (item != null)
                {
                    SetItemSlot_Wall(item);
                }
            }
            else
            {
                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                RsUIMode.WindowRoomBottomEdit.SetScrollBySkinKind(Type_ItemPlaceSkinType.CEILINGSKIN);
                RsUIMode.WindowRoomBottomEdit.ShowBottomInven();
            }
        }

        /// <summary>
        /// Same flow as OnClickWall_Empty for the floor side, scrolling to floor skins.
        /// </summary>
        public void OnClickFloor_Empty()
        {
            if (Show_Indicator_Floor == true)
            {
                RsFieldSkinManager.instance.selectedSkinSlot = this;
                skinItem_Floor.Clear();
                ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
                if (item != null)
                {
                    SetItemSlot_Floor(item);
                }
            }
            else
            {
                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                RsUIMode.WindowRoomBottomEdit.SetScrollBySkinKind(Type_ItemPlaceSkinType.FLOORSKIN);
                RsUIMode.WindowRoomBottomEdit.ShowBottomInven();
            }
        }

        /// <summary>
        /// With a pending item, it is applied only if the wall side is active. With none, the
        /// manager shows info for this slot's wall skin.
        /// </summary>
        public void OnClickWall_Enquip()
        {
            RsFieldSkinManager.instance.selectedSkinSlot = this;
            ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
            if (item != null)
            {
                if (Show_Indicator_Wall == true)
                {
                    SetItemSlot_Wall(item);
                }
            }
            else
            {
                RsFieldSkinManager.instance.ShowSkinsInfo(this, eRsFieldAreaKind.Wall);
            }
        }

        public void OnClickFloor_Enquip()
        {
            RsFieldSkinManager.instance.selectedSkinSlot = this;
            ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
            if (item != null)
            {
                if (Show_Indicator_Floor == true)
                {
                    SetItemSlot_Floor(item);
                }
            }
            else
            {
                RsFieldSkinManager.instance.ShowSkinsInfo(this, eRsFieldAreaKind.Floor);
            }
        }

        /// <summary>
        /// Activates the wall side and turns off the floor side, in both the flags and the
        /// indicator objects.
        /// </summary>
        public void SetActive_Indicator_Wall()
        {
            this.Show_Indicator_Wall = true;
            this.Show_Indicator_Floor = false;

            if (Indicator_Wall != null)
                Indicator_Wall.SetActive(true);

            if (Indicator_Floor != null)
                Indicator_Floor.SetActive(false);
        }

        public void SetActive_Indicator_Floor()
        {
            this.Show_Indicator_Wall = false;
            this.Show_Indicator_Floor = true;

            if (Indicator_Wall != null)
                Indicator_Wall.SetActive(false);

            if (Indicator_Floor != null)
                Indicator_Floor.SetActive(true);
        }

        public void SetDeActive_Indicators()
        {
            this.Show_Indicator_Wall = false;
            this.Show_Indicator_Floor = false;

            if (Indicator_Wall != null)
                Indicator_Wall.SetActive(false);

            if (Indicator_Floor != null)
                Indicator_Floor.SetActive(false);
        }

        /// <summary>
        /// Example: a slot Item_ID of 0 and an item of 15 goes the install path, 12 and 15 goes the
        /// change path, and 15 and 15 shows the same-skin message and changes nothing. A negative
        /// slot Item_ID also takes the install path. A null item is ignored.
        /// </summary>
        public void SetItemSlot_Wall(ZenteDex.GameContext.CDInventoryItem item)
        {
            if (item == null)
                return;

            if (skinItem_Wall.Item_ID == item.Item_ID)
            {
                RsString.MsgBoxOk(RsString.Get(Ref_MessageBox.Room_Edit_SameSkin));
                return;
            }

            bool changed = false;
            if (0 == skinItem_Wall.Item_ID)
                changed = false;
            else if (skinItem_Wall.Item_ID > 0 && skinItem_Wall.Item_ID != item.Item_ID)
                changed = true;

            try
            {
                if (changed)
                {
                    // The change path passes new copies of the old and new items and leaves
                    // skinItem_Wall as it is; the manager receives both with this zone's key.
                    ZenteDex.GameContext.CDSkinItem org = new ZenteDex.GameContext.CDSkinItem();
                    ZenteDex.Network.RsNetFunction.CopyTo(org, skinItem_Wall);
                    org.Zone_UniqueKey = MyZoneUniqueKey;
                    org.Item_ID = skinItem_Wall.Item_ID;
                    org.Item_ClientKey = skinItem_Wall.Item_ClientKey;

                    ZenteDex.GameContext.CDSkinItem target = new ZenteDex.GameContext.CDSkinItem();
                    ZenteDex.Network.RsNetFunction.CopyTo(target, item);
                    target.Zone_UniqueKey = MyZoneUniqueKey;
                    target.Item_ID = item.Item_ID;
                    target.Item_ClientKey = item.Item_ClientKey;

                    RsFieldSkinManager.instance.OnEdit_ChangeSkinItem(org, target);
                }
                else
                {
                    // The install path writes the item into the slot's own wall item and hands
                    // that same object to the manager.
                    ZenteDex.Network.RsNetFunction.CopyTo(skinItem_Wall, item);
                    skinItem_Wall.Zone_UniqueKey = MyZoneUniqueKey;
                    skinItem_Wall.Item_ID = item.Item_ID;
                    skinItem_Wall.Item_ClientKey = item.Item_ClientKey;

                    RsFieldSkinManager.instance.OnEdit_InvenToSkinSlotSetup(skinItem_Wall, true);
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are swallowed. They are reported only when the network kind is
                // Valrinor.
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    RsUtil.Fabric_Exception(e.ToString(), e.StackTrace, 2);
                }
            }
        }

        public void SetItemSlot_Floor(ZenteDex.GameContext.CDInventoryItem item)
        {
            if (item == null)
                return;

            if (skinItem_Floor.Item_ID == item.Item_ID)
            {
                RsString.MsgBoxOk(RsString.Get(Ref_MessageBox.Room_Edit_SameSkin));
                return;
            }

            bool changed = false;
            if (0 == skinItem_Floor.Item_ID)
                changed = false;
            else if (skinItem_Floor.Item_ID > 0 && skinItem_Floor.Item_ID != item.Item_ID)
                changed = true;

            try
            {
                if (changed)
                {
                    ZenteDex.GameContext.CDSkinItem org = new ZenteDex.GameContext.CDSkinItem();
                    ZenteDex.Network.RsNetFunction.CopyTo(org, skinItem_Floor);
                    org.Zone_UniqueKey = MyZoneUniqueKey;
                    org.Item_ID = skinItem_Floor.Item_ID;
                    org.Item_ClientKey = skinItem_Floor.Item_ClientKey;

                    ZenteDex.GameContext.CDSkinItem target = new ZenteDex.GameContext.CDSkinItem();
                    ZenteDex.Network.RsNetFunction.CopyTo(target, item);
                    target.Zone_UniqueKey = MyZoneUniqueKey;
                    target.Item_ID = item.Item_ID;
                    target.Item_ClientKey = item.Item_ClientKey;

                    RsFieldSkinManager.instance.OnEdit_ChangeSkinItem(org, target);
                }
                else
                {
                    ZenteDex.Network.RsNetFunction.CopyTo(skinItem_Floor, item);
                    skinItem_Floor.Zone_UniqueKey = MyZoneUniqueKey;
                    skinItem_Floor.Item_ID = item.Item_ID;
                    skinItem_Floor.Item_ClientKey = item.Item_ClientKey;

                    RsFieldSkinManager.instance.OnEdit_InvenToSkinSlotSetup(skinItem_Floor, true);
                }
            }
            catch (System.Exception e)
            {
                // Follows the same reporting rule as the wall path.
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    RsUtil.Fabric_Exception(e.ToString(), e.StackTrace, 2);
                }
            }
        }

        /// <summary>
        /// An empty name hides that side's button. Any other name shows the button, sets its sprite
        /// and sets the button's normal sprite so it keeps showing the icon.
        /// </summary>
        public void SetSlotIcon(eRsFieldAreaKind kind, Type_AtlasType atlasType, string name)
        {
            if (kind == eRsFieldAreaKind.Floor)
            {
                if (name != string.Empty)
                {
                    RsUtil.SetActive(ItemSlot_Floor, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot_Floor.GetComponent<UISprite>(), atlasType, name);
                    ItemSlot_Floor.normalSprite = name;
                }
                else
                {
                    ItemSlot_Floor.gameObject.SetActive(false);
                }
            }
            else if (kind == eRsFieldAreaKind.Wall)
            {
                if (name != string.Empty)
                {
                    RsUtil.SetActive(ItemSlot_Wall, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(ItemSlot_Wall.GetComponent<UISprite>(), atlasType, name);
                    ItemSlot_Wall.normalSprite = name;
                }
                else
                {
                    ItemSlot_Wall.gameObject.SetActive(false);
                }
            }
        }

        public void SetSlotIconByZone()
        {
            // Each side is filled only when its area resolves and the edit field has a skin with a
            // positive Item_ID for this zone; otherwise that side keeps its earlier state.
            ZenteDex.GameContext.CDSkinItem floorItem = new ZenteDex.GameContext.CDSkinItem();
            ZenteDex.GameContext.CDSkinItem wallItem = new ZenteDex.GameContext.CDSkinItem();
            if (area_Floor != null && ZenteDex.GameContext.CDEditMode.Get.EditField.GetSkinItem(MyZoneUniqueKey, Type_ItemPlaceSkinType.FLOORSKIN, out floorItem) &&
                floorItem != null && floorItem.Item_ID > 0)
            {
                SetSlotIcon(eRsFieldAreaKind.Floor, floorItem.ItemData.AtlasType, floorItem.ItemData.IconId);

                ZenteDex.Network.RsNetFunction.CopyTo(skinItem_Floor, floorItem);
            }
            if (area_Wall != null && ZenteDex.GameContext.CDEditMode.Get.EditField.GetSkinItem(MyZoneUniqueKey, Type_ItemPlaceSkinType.CEILINGSKIN, out wallItem) &&
                wallItem != null && wallItem.Item_ID > 0)
            {
                SetSlotIcon(eRsFieldAreaKind.Wall, wallItem.ItemData.AtlasType, wallItem.ItemData.IconId);

                ZenteDex.Network.RsNetFunction.CopyTo(skinItem_Wall, wallItem);
            }
        }

        /// <summary>
        /// slotData only picks the side through its PlaceSkinType. The item applied is the
        /// manager's pending item, and only when that side is active.
        /// </summary>
        public void SetSkinByDrag(RsUILayoutInventorySlot.ItemSlotData slotData)
        {
            RsFieldSkinManager.instance.selectedSkinSlot = this;
            if (Type_ItemPlaceSkinType.FLOORSKIN == slotData.ItemData.PlaceSkinType)
            {
                ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
                if (item != null && Show_Indicator_Floor == true)
                    SetItemSlot_Floor(item);
            }
            else if (Type_ItemPlaceSkinType.CEILINGSKIN == slotData.ItemData.PlaceSkinType)
            {
                ZenteDex.GameContext.CDInventoryItem item = RsFieldSkinManager.instance.GetTempInvenItem();
                if (item != null && Show_Indicator_Wall == true)
                    SetItemSlot_Wall(item);
            }
        }
    }
}

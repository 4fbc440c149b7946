/*
 * Draws an item, zone or farm icon either as atlas sprites or, for some placeable items, as a 3D
 * field object spawned through ObjectHandler. The ID-based SetItem overloads funnel into the data
 * overloads, and the item-data one chooses between the model and the sprite path and tints the two
 * colour layers IconA and IconB. The zone, farm and item-data overloads each despawn any
 * previously spawned model first, so a reused icon never shows two. SetAlpha fades all sprites
 * including shadow.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIItemIcon : MonoBehaviour
{
    public RsObjectHandler ObjectHandler;

    public UISprite Icon;
    public UISprite IconA;
    public UISprite IconB;
    public UISprite shadow;

    /// <summary>
    /// Hides the whole icon, its sprites and any spawned model, so a later SetItem starts from a
    /// clean state.
    /// </summary>
    public void EmptySlot()
    {
        RsUtil.SetActive(this.gameObject, false);
        DespawnObject();
        RsUtil.SetActive(Icon, false);
        RsUtil.SetActive(IconA, false);
        RsUtil.SetActive(IconB, false);
    }

    private void DespawnObject()
    {
        if(ObjectHandler != null)
        {
            ObjectHandler.DespawnObject();
        }
    }

    /// <summary>
    /// Zone and farm contents use their own tables; any other content type treats ID as an item ID
    /// and ParentRect as the clipping rect.
    /// </summary>
    public void SetItem(int ID, Ref_OpenContentType Type, UIRect ParentRect = null)
    {
        switch (Type)
        {
            case Ref_OpenContentType.ZONEOPEN:
                SetItem(ID, Ref_IconDataType.ZONE, ParentRect);
                break;
            case Ref_OpenContentType.FARM:
                SetItem(ID, Ref_IconDataType.FARM, ParentRect);
                break;
            default:
                SetItem(ID, ParentRect);
                break;
        }
    }

    public void SetItem(int ItemID, Ref_IconDataType IconDataType = Ref_IconDataType.ITEM, UIRect ParentRect = null)
    {
        // Only ITEM passes ParentRect on; zone and farm icons ignore it, and values outside these
        // three leave the icon unchanged.
        switch (IconDataType)
        {
            case Ref_IconDataType.ITEM:
                SetItem(ItemID, ParentRect);
                break;
            case Ref_IconDataType.ZONE:
                SetItem(DBC_ZoneList.GetData(ItemID));
                break;
            case Ref_IconDataType.FARM:
                SetItem(DBC_FarmData.GetData(ItemID));
                break;
        }
    }

    public void SetItem(int ItemID,int DyeSkinColorAId,int DyeSkinColorBId, UIRect ParentRect = null)
    {
        SetItem(DBC_ItemData.GetData(ItemID), DyeSkinColorAId, DyeSkinColorBId, ParentRect);
    }

    public void SetItem(int ItemID, UIRect ClippingRect)
    {
        SetItem(DBC_ItemData.GetData(ItemID), 0, 0, ClippingRect);
    }

    /// <summary>
    /// Zone and farm icons show only the base sprite, hiding both colour layers.
    /// </summary>
    public void SetItem(DBC_ZoneList ZoneData)
    {
        this.gameObject.SetActive(true);
        DespawnObject();
        RsUtil.SetActive(Icon, true);
        RsUtil.SetActive(IconA, false);
        RsUtil.SetActive(IconB, false);
        RsUIAtlasManager.Get.SetSpriteInfo(Icon, ZoneData.AtlasType, ZoneData.IconId);
    }

    public void SetItem(DBC_FarmData FarmData)
    {
        this.gameObject.SetActive(true);
        DespawnObject();
        RsUtil.SetActive(Icon, true);
        RsUtil.SetActive(IconA, false);
        RsUtil.SetActive(IconB, false);

        RsUIAtlasManager.Get.SetSpriteInfo(Icon, FarmData.AtlasType, FarmData.IconId);
    }

    public void SetItem(DBC_ItemData ItemData, int DyeSkinColorAId = 0, int DyeSkinColorBId = 0, UIRect ClippingRect = null)
    {
        RsUtil.SetActive(this.gameObject, true);
        DespawnObject();

        // With no data the object is left active with its sprites in whatever state they were.
        if (ItemData == null)
        {
            return;
        }

        bool bInteriorObject = false;
        // Placeable items of place type NONE or PRODUCETYPE are shown as a small 3D model; the
        // clipping rect is set only when one is given, otherwise the handler keeps its previous
        // one.
        if (ObjectHandler != null && ItemData.ItemType == Ref_ItemType.PLACEITEM)
        {
            if (ItemData.PlaceType == Type_ItemPlaceType.NONE || 
                ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (ClippingRect != null)
                {
                    ObjectHandler.ClippingRectFirst = ClippingRect;
                }
                ObjectHandler.SpawnFieldObjectInUI(ItemData.ItemId, 0, eNGUIRectKind.Small);
                bInteriorObject = true;
            }
        }

        // Sprites are used when no model was requested and the handler has no field object; a
        // requested model always hides the sprites, even if its spawn produced no field object.
        if (bInteriorObject == false && (ObjectHandler == null || ObjectHandler.FieldObj == null))
        {
            if (Icon != null)
            {
                RsUtil.SetActive(Icon, true);
                RsUIAtlasManager.Get.SetSpriteInfo(Icon, ItemData.AtlasType, ItemData.IconId);
            }

            if (IconA != null)
            {
                // A colour layer shows only when the item has a non-zero colour id and a sprite
                // name for that layer.
                if (ItemData.SkinColorAId != 0 && string.IsNullOrEmpty(ItemData.IconId_ColorA) == false)
                {
                    RsUtil.SetActive(IconA, true);
                    if (ItemData.IconId_ColorA.Length > 0)
                    {
                        RsUIAtlasManager.Get.SetSpriteInfo(IconA, ItemData.AtlasType, ItemData.IconId_ColorA);
                    }

                    // A dye colour overrides the item's own colour only when the item allows
                    // dyeing on layer A and a non-zero dye id is given; e.g. IsSkinColorA true
                    // with dye 0 still uses SkinColorAId.
                    if (ItemData.IsSkinColorA && DyeSkinColorAId != 0)
                    {
                        RsUtil.SetWidgetColor(IconA, RsUtil.GetColorById(DyeSkinColorAId, 0));
                    }
                    else
                    {
                        RsUtil.SetWidgetColor(IconA, RsUtil.GetColorById(ItemData.SkinColorAId, 0));
                    }
                }
                else
                {
                    RsUtil.SetActive(IconA, false);
                }
            }

            if (IconB != null)
            {
                // Layer B follows the same rules as layer A, using the B fields.
                if (ItemData.SkinColorBId != 0 && string.IsNullOrEmpty(ItemData.IconId_ColorB) == false)
                {
                    RsUtil.SetActive(IconB, true);
                    if (ItemData.IconId_ColorB.Length > 0)
                    {
                        RsUIAtlasManager.Get.SetSpriteInfo(IconB, ItemData.AtlasType, ItemData.IconId_ColorB);
                    }

                    if (ItemData.IsSkinColorB && DyeSkinColorBId != 0)
                    {
                        RsUtil.SetWidgetColor(IconB, RsUtil.GetColorById(DyeSkinColorBId, 0));
                    }
                    else
                    {
                        RsUtil.SetWidgetColor(IconB, RsUtil.GetColorById(ItemData.SkinColorBId, 0));
                    }
                }
                else
                {
                    RsUtil.SetActive(IconB, false);
                }
            }
        }
        else
        {
            RsUtil.SetActive(Icon, false);
            RsUtil.SetActive(IconA, false);
            RsUtil.SetActive(IconB, false);
        }
    }

    /// <summary>
    /// Changes only the alpha channel, keeping each sprite's RGB tint, and skips unassigned
    /// sprites.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        UISprite[] arrSprites = { Icon, IconA, IconB, shadow };
        for (int index = 0; index < arrSprites.Length; index++)
        {
            if (arrSprites[index] != null)
            {
                Color color = arrSprites[index].color;
                color.a = alpha;
                arrSprites[index].color = color;
            }
        }
    }
}

/*
 * Shows a preview of one item. ShowPreviewWindow stores the item record, hides the floor and wall
 * skin objects, picks the object or avatar sub-state and opens the window. SettingPreviewWindow
 * then draws the item from that stored record. Placeable node and produce items become a sprite
 * through the object handler, floor and ceiling skins re-enable one skin object with the matching
 * sprite, and clothing is put on a preview copy of the player's character, which the two rotate
 * handlers turn through four facings.
 */
using UnityEngine;
using System;

public class RsUIWindowItemPreview : RsUIWindow
{
    public RsUISubState SubStatePreview;

    public RsObjectHandler m_ObjectHandler;
    public RsObjectHandler m_CharacterObjectHandler;

    public UISprite m_ItemIconSprite;
    public UILabel  m_ItemNameLabel;

    //스킨을 위한 정보.
    public GameObject       m_FloorObject;
    public GameObject       m_WallObject;
    public RsTk2dFieldSprite m_FloorSprite;
    public RsTk2dFieldSprite m_WallSprite;

    /// <summary>
    /// Cache for the previewed character, filled by the Character getter or by the clothing branch
    /// of SettingPreviewWindow.
    /// </summary>
    private RsObjectChar m_Character = null;

    /// <summary>
    /// Finds the RsObjectChar under the character handler on first use and keeps it; stays null
    /// while there is no handler or no child character.
    /// </summary>
    RsObjectChar Character
    {
        get
        {
            if ( null == m_Character && null != m_CharacterObjectHandler ) {
                m_Character = m_CharacterObjectHandler.GetComponentInChildren<RsObjectChar>();
            }

            return m_Character;
        }

        set
        {
            m_Character = value;
        }
    }

    /// <summary>
    /// Item being previewed, set only by ShowPreviewWindow; SettingPreviewWindow does nothing while
    /// it is null.
    /// </summary>
    private ZenteDex.GameData.DBC_ItemData dbcItemData;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();    
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    /// <summary>
    /// Must run after ShowPreviewWindow has stored the item. The object handler's spawned object is
    /// despawned first, so the previous preview's object does not stay under the new one.
    /// </summary>
    public void SettingPreviewWindow()
    {
        if ( null == dbcItemData ) {
	        return;
        }

        if ( m_ObjectHandler != null ) {
            m_ObjectHandler.DespawnObject();
        }

        RsUtil.SetLabelText(m_ItemNameLabel, dbcItemData.Name);

        // 이미지 세팅
        if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
            dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.NODETYPE ) {
            SetSprite(dbcItemData);
        } else if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
            dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.SKINTYPE ) {

            // Only the skin object matching the skin type is re-enabled, since ShowPreviewWindow
            // turned both off; any other skin type shows neither.
            if ( dbcItemData.PlaceSkinType == ZenteDex.GameData.Type_ItemPlaceSkinType.FLOORSKIN ) {
                RsUtil.SetActive(m_FloorObject, true);
                if ( null != m_FloorSprite ) {
                    m_FloorSprite.spriteId = m_FloorSprite.GetSpriteIdByName(dbcItemData.ResId);
                }
            } else if ( dbcItemData.PlaceSkinType == ZenteDex.GameData.Type_ItemPlaceSkinType.CEILINGSKIN ) {
                RsUtil.SetActive(m_WallObject, true);
                if ( null != m_WallSprite ) {
                    m_WallSprite.spriteId = m_WallSprite.GetSpriteIdByName(dbcItemData.ResId);
                }
            }
        } else if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
            dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE ) {
            SetSprite(dbcItemData);
        } else if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.CLOTHITEM ) {
            // Colours come from the unique item open in the item info window when there is one,
            // otherwise from the item table's default colours.
            int SKinColorA = RsUIMode.WindowItemInfo.CurrentUniqItem != null ? RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdA : dbcItemData.SkinColorAId;
            int SKinColorB = RsUIMode.WindowItemInfo.CurrentUniqItem != null ?  RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdB : dbcItemData.SkinColorBId;
            var charData = new ZenteDex.GameContext.CDPreviewChar();
            // The preview character is built from the player's own character data with this item
            // applied.
            charData.SetPreveiwItem(RsGlobalUserMgr.Get.MyData.Char, dbcItemData.ItemId, SKinColorA, SKinColorB);

            if ( null != m_CharacterObjectHandler ) {
                m_CharacterObjectHandler.InitCustomObject(charData);
                m_CharacterObjectHandler.SettingStartAnimInfo("stand01");
                if ( null != m_CharacterObjectHandler ) {
                    // Refresh the cache, because the handler now holds a newly built character.
                    m_Character = m_CharacterObjectHandler.GetComponentInChildren<RsObjectChar>();
                }
            }
        }
    }

    /// <summary>
    /// dbcItemData is read without a null check, so callers must pass an item. Item types other
    /// than placeable and clothing leave the sub-state unchanged.
    /// </summary>
    public void ShowPreviewWindow(ZenteDex.GameData.DBC_ItemData dbcItemData)
    {
        RsUtil.SetActive(m_FloorObject, false);
        RsUtil.SetActive(m_WallObject, false);
        this.dbcItemData = dbcItemData;
        if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM ) {
            SubStatePreview.SetState(eRsUISubState.Inventory_Object_preview);
        } else if ( dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.CLOTHITEM ) {
            SubStatePreview.SetState(eRsUISubState.Inventory_Avatar_preview);
        }

        ShowWindow();
    }

    /// <summary>
    /// Acts only when both the object handler and the icon sprite are set. Anchors are refreshed
    /// before the icon goes to SetTk2dSprite, and the icon stays active only when that call reports
    /// IsClippingUI as true.
    /// </summary>
    void SetSprite(ZenteDex.GameData.DBC_ItemData dbcItemData)
    {
        if ( m_ObjectHandler != null ) {
            bool IsClippingUI = false;
            if ( m_ItemIconSprite != null ) {
                m_ItemIconSprite.UpdateAnchors();
                m_ObjectHandler.ClippingRectFirst = basePanel;

                RsUtil.SetTk2dSprite(m_ObjectHandler, dbcItemData, m_ItemIconSprite, out IsClippingUI);
                RsUtil.SetActive(m_ItemIconSprite, IsClippingUI);
            }
        }
    }

    /// <summary>
    /// Facing is the pair (IsDirLeft, IsDirFront) and each click flips one flag, giving the cycle
    /// left-front, left-back, right-back, right-front, then left-front again.
    /// </summary>
    public void OnClickCharRotCW()
    {
        if ( null != Character ) {
            if ( Character.SkelAnimControl.IsDirLeft ) {
                if ( Character.SkelAnimControl.IsDirFront ) {
                    Character.SkelAnimControl.IsDirFront = false;
                } else {
                    Character.SkelAnimControl.IsDirLeft = false;
                }
            } else if ( !Character.SkelAnimControl.IsDirLeft ) {
                if ( Character.SkelAnimControl.IsDirFront ) {
                    Character.SkelAnimControl.IsDirLeft = true;
                } else {
                    Character.SkelAnimControl.IsDirFront = true;
                }
            }
        }
    }

    /// <summary>
    /// Steps through the same four facings as OnClickCharRotCW in reverse: left-front, right-front,
    /// right-back, left-back, then left-front.
    /// </summary>
    public void OnClickCharRotCCW()
    {
        if ( null != Character ) {
            if ( Character.SkelAnimControl.IsDirLeft ) {
                if ( Character.SkelAnimControl.IsDirFront ) {
                    Character.SkelAnimControl.IsDirLeft = false;
                } else {
                    Character.SkelAnimControl.IsDirFront = true;
                }
            } else if ( !Character.SkelAnimControl.IsDirLeft ) {
                if ( Character.SkelAnimControl.IsDirFront ) {
                    Character.SkelAnimControl.IsDirFront = false;
                } else {
                    Character.SkelAnimControl.IsDirLeft = true;
                }
            }
        }
    }
}

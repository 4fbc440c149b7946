using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDDyePreview))]
public class RsUIWindowDyePreview : RsUIWindow
{
    public RsUILayoutScrollView m_scrollView;
    public RsObjectHandler m_objMyCharHandler;
    /// <summary>
    /// Re-aligned once, after the first slot refresh in OnShowAfter.
    /// </summary>
    public RsUIChildWidgetAlign m_alignSlot;

    /// <summary>
    /// Character component under m_objMyCharHandler; the turn buttons look it up again while it is
    /// still null.
    /// </summary>
    private RsObjectChar m_objChar = null;

    private DBC_ItemData m_dyeItemData;
    /// <summary>
    /// The player's real hair and clothes skin items; the slot updates only read them, as the
    /// fallback color source.
    /// </summary>
    private CDEquipItem m_hairEquipItem;
    private CDEquipItem m_clothEquipItem;

    /// <summary>
    /// Items returned by ItemEquip for the preview; the slot updates write the chosen color ids
    /// into these.
    /// </summary>
    private CDEquipItem m_dyeHairItem;
    private CDEquipItem m_dyeClothItem;

    /// <summary>
    /// Color id picked in the list. UpdateScrollView writes this field directly, so seeding it
    /// triggers no slot refresh.
    /// </summary>
    private int m_dyeSkinColorId = 0;
    public int dyeSkinColorId
    {
        get { return m_dyeSkinColorId; }
        // Re-renders only parts that are both dyeable and selected, so unselected parts keep their
        // stored colors.
        set
        {
            m_dyeSkinColorId = value;
            if (CDDyePreview.Get.IsDyeingHair && CDDyePreview.Get.IsSelectHair)
            {
                UpdateHairSlot();
            }
            if (CDDyePreview.Get.IsDyeingCloth_01 && CDDyePreview.Get.IsSelectCloth_01)
            {
                UpdateCloth01Slot();
            }
            if (CDDyePreview.Get.IsDyeingCloth_02 && CDDyePreview.Get.IsSelectCloth_02)
            {
                UpdateCloth02Slot();
            }
            if (CDDyePreview.Get.IsDyeingHairAcc && CDDyePreview.Get.IsDyeingHairAcc)
            {
                UpdateHairAccSlot();
            }
        }
    }

    /// <summary>
    /// Filling the list first seeds m_dyeSkinColorId, so the slot refresh in OnShowAfter already
    /// uses the first listed color.
    /// </summary>
    public void ShowDyePreview(DBC_ItemData dbcDyeItem)
    {
        m_dyeItemData = dbcDyeItem;
        UpdateScrollView(m_dyeItemData);
        this.ShowWindow();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDDyePreview.Get);

        // The room character stays hidden while this window is open; OnHideAfter turns it back on.
        RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;

        if (m_objMyCharHandler != null)
        {
            m_objMyCharHandler.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
            m_objChar = m_objMyCharHandler.GetComponentInChildren<RsObjectChar>();
        }

        // ItemEquip below and UpdateCharEquipItem work on this edit equipment; OnHideAfter clears
        // it.
        CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);

        // 염색할 아이템을 더미 캐릭터에 업어운다.
        if (m_dyeItemData != null)
        {
            CDDyePreview.Get.DyeItemName = m_dyeItemData.Name;
            CDDyePreview.Get.SetDyeSkinItem(m_dyeItemData);

            m_hairEquipItem = RsGlobalUserMgr.Get.MyData.Char.GetSkinEquipItem(RsDBChar.eEquip.Hair);
            m_dyeHairItem = CDEditMode.Get.EditCharactrEquip.ItemEquip(m_hairEquipItem, RsDBChar.eEquip.Max);
            // Hair color A is the hair part and color B is the hair accessory; each is dyeable
            // only if the dye allows hair and the hair data has that color. Example: hair data
            // with only IsSkinColorB gives IsDyeingHair false and IsDyeingHairAcc true.
            CDDyePreview.Get.IsDyeingHair = m_dyeItemData.IsDyeingHair && m_hairEquipItem != null && m_hairEquipItem.ItemData != null && m_hairEquipItem.ItemData.IsSkinColorA;
            CDDyePreview.Get.IsDyeingHairAcc = m_dyeItemData.IsDyeingHair && m_hairEquipItem != null && m_hairEquipItem.ItemData != null && m_hairEquipItem.ItemData.IsSkinColorB;
            m_clothEquipItem = RsGlobalUserMgr.Get.MyData.Char.GetSkinEquipItem(RsDBChar.eEquip.Clothes);
            m_dyeClothItem = CDEditMode.Get.EditCharactrEquip.ItemEquip(m_clothEquipItem, RsDBChar.eEquip.Max);
            // Cloth_01 maps to the clothes' color A and Cloth_02 to color B, under the dye's cloth
            // flag.
            CDDyePreview.Get.IsDyeingCloth_01 = m_dyeItemData.IsDyeingCloth && m_clothEquipItem != null && m_clothEquipItem.ItemData != null && m_clothEquipItem.ItemData.IsSkinColorA;
            CDDyePreview.Get.IsDyeingCloth_02 = m_dyeItemData.IsDyeingCloth && m_clothEquipItem != null && m_clothEquipItem.ItemData != null && m_clothEquipItem.ItemData.IsSkinColorB;

            if (!CDDyePreview.Get.IsDyeingHair && !CDDyePreview.Get.IsDyeingCloth_01 && !CDDyePreview.Get.IsDyeingCloth_02)
            {
                RsString.Notice(RsString.Get(Ref_MessageBox.Preview_Dyeing_Fail));
            }

            // 염색할 부위 기본 선택 헤어 > 코스튬 (상) > 코스튬 (하)
            bool IsDyeingHair = false;
            bool IsDyeingHairAcc = false;
            bool IsDyeingCloth_01 = false;
            bool IsDyeingCloth_02 = false;
            // Only the first dyeable part, in the order hair, hair accessory, cloth 1, cloth 2,
            // starts selected; with none dyeable all four stay unselected.
            if (CDDyePreview.Get.IsDyeingHair)
            {
                IsDyeingHair = true;
            }
            else if (CDDyePreview.Get.IsDyeingHairAcc)
            {
                IsDyeingHairAcc = true;
            }
            else if (CDDyePreview.Get.IsDyeingCloth_01)
            {
                IsDyeingCloth_01 = true;
            }
            else if (CDDyePreview.Get.IsDyeingCloth_02)
            {
                IsDyeingCloth_02 = true;
            }

            CDDyePreview.Get.IsSelectHair = IsDyeingHair;
            CDDyePreview.Get.IsSelectHairAcc = IsDyeingHairAcc;
            CDDyePreview.Get.IsSelectCloth_01 = IsDyeingCloth_01;
            CDDyePreview.Get.IsSelectCloth_02 = IsDyeingCloth_02;

            // Every slot is refreshed so unselected parts still show their stored colors; the
            // accessory slot only when it is dyeable.
            UpdateHairSlot();
            UpdateCloth01Slot();
            UpdateCloth02Slot();
            if (CDDyePreview.Get.IsDyeingHairAcc)
            {
                UpdateHairAccSlot();
            }
            m_alignSlot.ReAlign();
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
        CDEditMode.Get.EditCharactrEquip.Clear();
    }

    public void UpdateHairSlot()
    {
        // With no hair equipped the hair colors fall back to white and the hair cannot stay
        // selected.
        if (m_hairEquipItem == null)
        {
            CDDyePreview.Get.HairColor01 = Color.white;
            CDDyePreview.Get.HairColor02 = Color.white;
            CDDyePreview.Get.IsSelectHair = false;
            return;
        }

        if (m_dyeHairItem != null)
        {
            // Precedence: the picked dye when hair is selected and dyeable, else the item's
            // SkinColorIdA, else the data's SkinColorAId, else 0.
            int colorId = 0;
            if (CDDyePreview.Get.IsSelectHair && CDDyePreview.Get.IsDyeingHair)
            {
                colorId = m_dyeSkinColorId;
            }
            else if (m_hairEquipItem.SkinColorIdA != 0)
            {
                colorId = m_hairEquipItem.SkinColorIdA;
            }
            else if (m_hairEquipItem.ItemData != null && m_hairEquipItem.ItemData.SkinColorAId != 0)
            {
                colorId = m_hairEquipItem.ItemData.SkinColorAId;
            }
            
            m_dyeHairItem.SkinColorIdA = colorId;
            DBC_ColorListData colorData = DBC_ColorListData.GetData(colorId);
            // A custom id fills HairColor01 and HairColor02 from custom indexes 0 and 1; later
            // indexes are ignored and an index that fails to resolve leaves its color as it was.
            // Two-tone is set only when there is more than one custom color.
            if (RsUtil.IsCustomColorId(colorId))
            {
                if (colorData != null)
                {
                    for (int i = 0; i < colorData.CustomColorsCnt; ++i)
                    {
                        Color color = Color.white;
                        if (RsUtil.SetCustomColorByIdx(colorData, i, ref color))
                        {
                            switch (i)
                            {
                                case 0:
                                    CDDyePreview.Get.HairColor01 = color;
                                    break;
                                case 1:
                                    CDDyePreview.Get.HairColor02 = color;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                CDDyePreview.Get.IsTwoToneHair = colorData != null && colorData.CustomColorsCnt > 1;
            }
            else
            {
                // A plain id gives the same color to both hair colors; an id without color data
                // gives white.
                CDDyePreview.Get.IsTwoToneHair = false;
                if(colorData != null)
                {
                    CDDyePreview.Get.HairColor01 = RsUtil.GetColorById(colorId);
                    CDDyePreview.Get.HairColor02 = RsUtil.GetColorById(colorId);
                }
                
                else
                {
                    CDDyePreview.Get.HairColor01 = Color.white;
                    CDDyePreview.Get.HairColor02 = Color.white;
                }
            }
        }

        // Runs whenever hair is equipped, even if m_dyeHairItem is null, so the preview is rebuilt
        // each time.
        UpdateCharEquipItem();
    }

    /// <summary>
    /// Like UpdateHairSlot but on color B, publishing HairAccColor; with no hair equipped it
    /// changes nothing on the context.
    /// </summary>
    public void UpdateHairAccSlot()
    {
        if (m_hairEquipItem == null)
        {
            return;
        }

        if (m_dyeHairItem != null)
        {
            var dyeColorData = DBC_ColorListData.GetData(m_dyeSkinColorId);
            int colorId = 0;
            // The picked dye reaches the accessory only if its color data has zero custom colors.
            // Example: a dye with CustomColorsCnt 2 falls through to SkinColorIdB.
            if (CDDyePreview.Get.IsSelectHairAcc && CDDyePreview.Get.IsDyeingHairAcc && dyeColorData != null && dyeColorData.CustomColorsCnt == 0)
            {
                colorId = m_dyeSkinColorId;
            }
            else if (m_hairEquipItem.SkinColorIdB != 0)
            {
                colorId = m_hairEquipItem.SkinColorIdB;
            }
            else if (m_hairEquipItem.ItemData != null && m_hairEquipItem.ItemData.SkinColorBId != 0)
            {
                colorId = m_hairEquipItem.ItemData.SkinColorBId;
            }

            m_dyeHairItem.SkinColorIdB = colorId;
            DBC_ColorListData colorData = DBC_ColorListData.GetData(colorId);
            if (RsUtil.IsCustomColorId(colorId))
            {
                if (colorData != null)
                {
                    // Only custom index 0 is used, as the accessory has a single color.
                    for (int i = 0; i < colorData.CustomColorsCnt; ++i)
                    {
                        Color color = Color.white;
                        if (RsUtil.SetCustomColorByIdx(colorData, i, ref color))
                        {
                            switch (i)
                            {
                                case 0:
                                    CDDyePreview.Get.HairAccColor = color;
                                    break;
                                
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if(colorData != null)
                {
                    CDDyePreview.Get.HairAccColor = RsUtil.GetColorById(colorId);
                }
                else
                {
                    CDDyePreview.Get.HairAccColor = Color.white;
                }
            }
        }

        UpdateCharEquipItem();
    }

    /// <summary>
    /// Same precedence as the hair slot on color A, but the cloth gets one plain color from
    /// GetColorById, or white when the id has no color data.
    /// </summary>
    public void UpdateCloth01Slot()
    {
        if (m_clothEquipItem == null)
        {
            CDDyePreview.Get.Cloth01Color = Color.white;
            CDDyePreview.Get.IsSelectCloth_01 = false;
            return;
        }

        if (m_dyeClothItem != null)
        {
            int colorId = 0;
            if (CDDyePreview.Get.IsSelectCloth_01 && CDDyePreview.Get.IsDyeingCloth_01)
            {
                colorId = m_dyeSkinColorId;
            }
            else if (m_clothEquipItem.SkinColorIdA != 0)
            {
                colorId = m_clothEquipItem.SkinColorIdA;
            }
            else if (m_clothEquipItem.ItemData != null && m_clothEquipItem.ItemData.SkinColorAId != 0)
            {
                colorId = m_clothEquipItem.ItemData.SkinColorAId;
            }
            
            m_dyeClothItem.SkinColorIdA = colorId;
            DBC_ColorListData colorData = DBC_ColorListData.GetData(colorId);
            if (colorData != null)
            {
                CDDyePreview.Get.Cloth01Color = RsUtil.GetColorById(colorId);
            }
            else
            {
                CDDyePreview.Get.Cloth01Color = Color.white;
            }
        }

        UpdateCharEquipItem();
    }

    /// <summary>
    /// Mirror of UpdateCloth01Slot for the clothes' color B, SkinColorIdB and Cloth02Color.
    /// </summary>
    public void UpdateCloth02Slot()
    {
        if (m_clothEquipItem == null)
        {
            CDDyePreview.Get.Cloth02Color = Color.white;
            CDDyePreview.Get.IsSelectCloth_02 = false;
            return;
        }

        if (m_dyeClothItem != null)
        {
            int colorId = 0;
            if (CDDyePreview.Get.IsSelectCloth_02 && CDDyePreview.Get.IsDyeingCloth_02)
            {
                colorId = m_dyeSkinColorId;
            }
            else if (m_clothEquipItem.SkinColorIdB != 0)
            {
                colorId = m_clothEquipItem.SkinColorIdB;
            }
            else if (m_clothEquipItem.ItemData != null && m_clothEquipItem.ItemData.SkinColorBId != 0)
            {
                colorId = m_clothEquipItem.ItemData.SkinColorBId;
            }
            
            m_dyeClothItem.SkinColorIdB = colorId;
            DBC_ColorListData colorData = DBC_ColorListData.GetData(colorId);
            if (colorData != null)
            {
                CDDyePreview.Get.Cloth02Color = RsUtil.GetColorById(colorId);
            }
            else
            {
                CDDyePreview.Get.Cloth02Color = Color.white;
            }
        }

        UpdateCharEquipItem(); 
    }

    /// <summary>
    /// Every slot update ends here. m_objMyCharHandler is used without a null check, so it must be
    /// assigned.
    /// </summary>
    public void UpdateCharEquipItem()
    {
        m_objMyCharHandler.UpdateCharColor();
        m_objMyCharHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);

        EventExecuteUpdateInfo();
    }

    public void UpdateScrollView(DBC_ItemData dbcDyeItemData)
    {
        if (dbcDyeItemData == null)
        {
            return;
        }

        // Builds one slot for each id in DyeColorIdListArray that has color data.
        List<RsUILayoutItem.DrawData> items = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < dbcDyeItemData.DyeColorIdListArray.Length; ++i)
        {
            var colorData = DBC_ColorListData.GetData(dbcDyeItemData.DyeColorIdListArray[i]);
            if (colorData != null)
            {
                RsUILayoutDyeColorSlot.ItemSlotData data = new RsUILayoutDyeColorSlot.ItemSlotData(colorData);
                items.Add(data);
                // Selection and the seeded id come from index 0 only, so if index 0 has no color
                // data no slot starts selected and m_dyeSkinColorId keeps its previous value.
                data.SlotSelect = i == 0;
                if (i == 0)
                {
                    m_dyeSkinColorId = colorData.ColorId;
                }
            }
        }

        m_scrollView.AutoSettingLayout(false, items.Count, items);
    }

    /// <summary>
    /// Facing is held in two flags. Traced as (IsDirLeft, IsDirFront), each press steps (true,true)
    /// to (false,true) to (false,false) to (true,false) and back to (true,true).
    /// </summary>
    public void OnButton_turnLeftButton()
    {
        // The character may not exist yet when OnShowAfter ran without a handler, so it is looked
        // up here.
        if (m_objChar == null && m_objMyCharHandler != null)
        {
            m_objChar = m_objMyCharHandler.GetComponentInChildren<RsObjectChar>();
        }

        if (m_objChar != null)
        {
            if (m_objChar.SkelAnimControl.IsDirLeft)
            {
                if (m_objChar.SkelAnimControl.IsDirFront)
                {
                    m_objChar.SkelAnimControl.IsDirLeft = false;
                }
                else
                {
                    m_objChar.SkelAnimControl.IsDirFront = true;
                }
            }
            else
            {
                if (m_objChar.SkelAnimControl.IsDirFront)
                {
                    m_objChar.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    m_objChar.SkelAnimControl.IsDirLeft = true;
                }
            }
        }
    }

    /// <summary>
    /// Steps the same four facings in reverse: (true,true) to (true,false) to (false,false) to
    /// (false,true) and back.
    /// </summary>
    public void OnButton_turnRightButton()
    {
        if (m_objChar == null && m_objMyCharHandler != null)
        {
            m_objChar = m_objMyCharHandler.GetComponentInChildren<RsObjectChar>();
        }

        if (m_objChar != null)
        {
            if (m_objChar.SkelAnimControl.IsDirLeft)
            {
                if (m_objChar.SkelAnimControl.IsDirFront)
                {
                    m_objChar.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    m_objChar.SkelAnimControl.IsDirLeft = false;
                }
            }
            else
            {
                if (m_objChar.SkelAnimControl.IsDirFront)
                {
                    m_objChar.SkelAnimControl.IsDirLeft = true;
                }
                else
                {
                    m_objChar.SkelAnimControl.IsDirFront = true;
                }
            }
        }
    }

    /// <summary>
    /// Refused with a notice when hair is not dyeable. Otherwise toggling switches UpdateHairSlot
    /// between the picked dye and the hair's stored color.
    /// </summary>
    public void OnButton_selectHair()
    {
        if (!CDDyePreview.Get.IsDyeingHair)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.Dyeing_Part_Fail));
            return;
        }

        CDDyePreview.Get.IsSelectHair = !CDDyePreview.Get.IsSelectHair;
        UpdateHairSlot();
    }

    /// <summary>
    /// Same toggle for the clothes' color A; refused when that part is not dyeable.
    /// </summary>
    public void OnButton_selectCloth01()
    {
        if (!CDDyePreview.Get.IsDyeingCloth_01)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.Dyeing_Part_Fail));
            return;
        }

        CDDyePreview.Get.IsSelectCloth_01 = !CDDyePreview.Get.IsSelectCloth_01;
        UpdateCloth01Slot();
    }

    /// <summary>
    /// Same toggle for the clothes' color B.
    /// </summary>
    public void OnButton_selectCloth02()
    {
        if (!CDDyePreview.Get.IsDyeingCloth_02)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.Dyeing_Part_Fail));
            return;
        }

        CDDyePreview.Get.IsSelectCloth_02 = !CDDyePreview.Get.IsSelectCloth_02;
        UpdateCloth02Slot();
    }

    public void OnButton_selectHiarAcc()
    {
        if (!CDDyePreview.Get.IsDyeingHairAcc)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.Dyeing_Part_Fail));
            return;
        }

        // Also refused when the picked dye has more than one custom color. A dye with exactly one
        // custom color can be toggled, but UpdateHairAccSlot then still uses the stored color,
        // since it takes the dye only with zero custom colors.
        var dyeColorData = DBC_ColorListData.GetData(m_dyeSkinColorId);
        if(dyeColorData != null && dyeColorData.CustomColorsCnt>1)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.Dyeing_Part_Fail));
            return;
        }

        CDDyePreview.Get.IsSelectHairAcc = !CDDyePreview.Get.IsSelectHairAcc;
        UpdateHairAccSlot();
    }
}

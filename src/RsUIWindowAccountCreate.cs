/*
 * Drives the account-creation window, where the player builds a character look, picks a tree and
 * enters a nickname; all choices are written into the shared CDAccountCreate singleton, which the
 * preview handlers read back. On show, the editable part lists are rebuilt from the part table
 * filtered by the current Char_ID, and the body-type list is forced into the scroll view. Clicking
 * a slot goes through OnLayoutEvent to SelectPartItem, which updates CDAccountCreate, refreshes
 * both character previews and then the slot markers. Tree buttons route through TreeChange,
 * optionally delayed by a coroutine, and the final button validates the name locally before asking
 * the server to check it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDAccountCreate))]
public class RsUIWindowAccountCreate : RsUIWindow, ICharPartSlotOwner
{
    /// <summary>
    /// Sub-state controller moved to the name-input step once the tree choice is confirmed.
    /// </summary>
    public RsUISubState SubState;
    /// <summary>
    /// Main preview and the preview on the completion screen; both are rebuilt from the same
    /// CDAccountCreate state, so they always show the same look.
    /// </summary>
    public RsObjectHandler CharHandler;
    public RsObjectHandler CharHandlerComplete;
    /// <summary>
    /// Tree previews, kept in step the same way as the character previews.
    /// </summary>
    public RsObjectHandler TreeHandler;
    public RsObjectHandler TreeHandlerComplete;
    public UIInput InputNickName;
    /// <summary>
    /// Effect shown during a delayed tree change; if it is null or TreeChangeWaitSeconds is 0 or
    /// less, a tree change applies at once.
    /// </summary>
    public GameObject TreeChangeEffect;
    public float TreeChangeWaitSeconds = 1f;

    /// <summary>
    /// Part type whose list is currently in the scroll view; SelectPartType skips work when asked
    /// for this same type unless a reset is requested.
    /// </summary>
    Type_CharPartType CurListCharPartType;

    /// <summary>
    /// Part IDs offered per part type, refilled by UpdateCharEditItemList; apart from body types,
    /// only parts whose ReqBodyType equals the current Char_ID are kept.
    /// </summary>
    List<int> CharPartBodyTypeList = new List<int>();
    List<int> CharPartBodyColorList = new List<int>();
    List<int> CharPartFaceSkinList = new List<int>();
    List<int> CharPartHairColorList = new List<int>();
    List<int> CharPartClothesSkinList = new List<int>();

    // UI.
    public RsUILayoutScrollView CharacterEditSlotLayout;

    /// <summary>
    /// Part ID reported as selected to the slots through IsSelectedSlot; reloaded from
    /// CDAccountCreate on every list switch and set directly on a slot click.
    /// </summary>
    int nSelectCharPartId;

    /// <summary>
    /// Makes the character-creation action log fire at most once per showing of the window; cleared
    /// in OnShowAfter.
    /// </summary>
    bool sendLog = false;

    // UI 
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // Binds the window to the shared account-creation context that the rest of this class
        // reads and writes.
        SetContext(CDAccountCreate.Get);

        if (CharacterEditSlotLayout != null)
        {
            CharacterEditSlotLayout.onLayoutEvent = OnLayoutEvent;
        }

        RsUtil.SetActive(TreeChangeEffect, false);

        if (InputNickName != null)
        {
            InputNickName.defaultText = RsString.Get(Ref_UIString.Dsc_Input_MyName);
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Order matters: parts are initialised first, the lists are then rebuilt (which also
        // applies preset equipment), and only then is a list shown and the look applied.
        CDAccountCreate.Get.InitParts();

        // 캐릭터 정보중, 변경 가능한 리스트중, 기본 사용(LV0) 인것만 걸러서 리스트업 해준다.
        UpdateCharEditItemList();

        // 초기 보여줄 변경 리스트는 바디이다.
        SelectPartType(Type_CharPartType.BODYTYPE, true);

        ApplyTreeLook();

        sendLog = false;
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        // Slot markers are refreshed again once the show animation has finished.
        UpdateLayoutSlotInfo();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Destroy.
        if (CharHandler != null)
        {
            // All four preview objects and the slot layout are released on hide; OnShowAfter
            // rebuilds them on the next show.
            CharHandler.DespawnObject();
        }

        if (CharHandlerComplete != null)
        {
            CharHandlerComplete.DespawnObject();
        }

        if (TreeHandler != null)
        {
            TreeHandler.DespawnObject();
        }
            
        if (TreeHandlerComplete != null)
        {
            TreeHandlerComplete.DespawnObject();
        }
            

        if (CharacterEditSlotLayout != null)
        {
            CharacterEditSlotLayout.ClearLayout();
        }
    }

    public void Update()
    {
        // Runs every frame, so the confirm button follows the input live; two or more characters
        // enable it, while the full character check happens only in OnClickCreateComplete.
        if (InputNickName != null && InputNickName.value.Length >= 2)
        {
            // 확정버튼 활성화
            CDAccountCreate.Get.ValidNickName = true;
        }
        else
        {
            // 확정버튼 비활성화
            CDAccountCreate.Get.ValidNickName = false;
        }
    }

    // 스크롤 뷰에 현재 보여줄 리스트를 재구성 시킨다.
    public void UpdateLayoutScroll(List<int> DisplayItems)
    {
        // With no layout or a null list the scroll view is left showing whatever it showed before.
        if (CharacterEditSlotLayout == null)
            return;

        if (DisplayItems == null)
        {
            return;
        }
   
        List<RsUILayoutItem.DrawData> DrawItemDatas = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < DisplayItems.Count; ++i)
        {
            // Each slot gets this window as its owner, so slots can call back into IsSelectedSlot
            // and GetCurrentPartData to draw their selected and equipped state.
            DrawItemDatas.Add(new RsUILayoutCharPartSlot.SlotData(DisplayItems[i], this));
        }

        // 슬롯들에게 보여줄 데이터 리스트를 준다.
        CharacterEditSlotLayout.AutoSettingLayout(false, DrawItemDatas.Count, DrawItemDatas);
    }

    // 보여지는 슬롯들에게 "현재 장착중" 등을 표시하도록 업데이트 해준다.
    public void UpdateLayoutSlotInfo()
    {
        if (CharacterEditSlotLayout != null)
        {
            // 슬롯들에게 현재의 선택 정보를 주고, 현재 착용중인지등을 표시하게 한다.
            List<RsUILayoutCharPartSlot> i_slotlist = CharacterEditSlotLayout.FindDrawItems<RsUILayoutCharPartSlot>();
            for (int j = 0; j < i_slotlist.Count; ++j)
            {
                RsUILayoutCharPartSlot i_slot = i_slotlist[j];
                i_slot.UpdateSlotInfo();
            }
        }
    }

    // 스크롤 뷰에서 발생하는 이벤트 처리.
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.ClickDrawItem)    // 슬롯이 선택됨.
        {
            // Only clicks on slots carrying part data act; other layout events and empty slots are
            // ignored.
            RsUILayoutCharPartSlot.SlotData i_data = item.GetDrawData<RsUILayoutCharPartSlot.SlotData>();
            if (i_data != null && i_data.CharPartData != null)
            {
                // Selection is applied before UpdateLayoutSlotInfo so the slots read the new
                // nSelectCharPartId.
                SelectPartItem(i_data.CharPartData);

                RsUIMode.WindowTooltipString.ShowTooltip(
                    i_data.CharPartData.Name,
                    drawItem.transform.position,
                    drawItem.transform);

                // 슬롯들에게 현재의 선택 정보를 주고, 현재 착용중인지등을 표시하게 한다.
                UpdateLayoutSlotInfo();
            }
        }
    }

    #region ICharPartSlotOwner

    bool ICharPartSlotOwner.IsSelectedSlot(int charPartID)
    {
        // Compares against the window's current selection, not the value stored in
        // CDAccountCreate.
        if (nSelectCharPartId == charPartID)
        {
            return true;
        }
        return false;
    }

    DBC_CharPartData ICharPartSlotOwner.GetCurrentPartData(Type_CharPartType partType)
    {
        // Looks up the part currently stored in CDAccountCreate for the given type; the false
        // argument is passed through to GetData unchanged.
        return DBC_CharPartData.GetData(CDAccountCreate.Get.GetCharPartID(partType), false);
    }

    #endregion

    public void OnClickItemPartBodyType()
    {
        SelectPartType(Type_CharPartType.BODYTYPE);
    }
    public void OnClickItemPartBodyColor()
    {
        SelectPartType(Type_CharPartType.BODYCOLOR);
    }
    public void OnClickItemPartFaceSkin()
    {
        SelectPartType(Type_CharPartType.FACESKIN);
    }
    public void OnClickItemPartHairColor()
    {
        SelectPartType(Type_CharPartType.HAIRCOLOR);
    }
    public void OnClickItemPartClothesSkin()
    {
        SelectPartType(Type_CharPartType.CLOTHESSKIN);
    }
    public void OnClickRandomSelect()
    {
        // Body type is not randomised; the other four picks come from lists already filtered to
        // the current Char_ID, and each pick uses the random number directly as a list index,
        // skipping empty lists.
        if (CharPartBodyColorList.Count > 0)
        {
            CDAccountCreate.Get.BodyColorDataID = CharPartBodyColorList[RsNetRandom.CreateRandomNumber(0, CharPartBodyColorList.Count)];
        }

        if (CharPartFaceSkinList.Count > 0)
        {
            CDAccountCreate.Get.FaceSkinDataID = CharPartFaceSkinList[RsNetRandom.CreateRandomNumber(0, CharPartFaceSkinList.Count)];
        }

        if (CharPartHairColorList.Count > 0)
        {
            CDAccountCreate.Get.HairColorDataID = CharPartHairColorList[RsNetRandom.CreateRandomNumber(0, CharPartHairColorList.Count)];
        }

        if (CharPartClothesSkinList.Count > 0)
        {
            CDAccountCreate.Get.ClothSkinDataID = CharPartClothesSkinList[RsNetRandom.CreateRandomNumber(0, CharPartClothesSkinList.Count)];
        }

        // Forces a reload of the current list, selection and preview even though the part type is
        // unchanged.
        SelectPartType(CurListCharPartType, true);
    }

    public void SelectPartType(Type_CharPartType PartType, bool bReSet = false)
    {
        // A repeated click on the tab already open does nothing unless bReSet is true; OnShowAfter
        // and OnClickRandomSelect pass true so the list and preview are always rebuilt.
        if (PartType == CurListCharPartType)
        {
            if (bReSet == false)
                return;
        }

        CurListCharPartType = PartType;

        // The highlighted slot starts as the part currently equipped in CDAccountCreate for this
        // type.
        nSelectCharPartId = CDAccountCreate.Get.GetCharPartID(CurListCharPartType);

        // A part type outside these five leaves the scroll view untouched but still refreshes the
        // preview.
        switch (CurListCharPartType)
        {
            case Type_CharPartType.BODYTYPE:
                UpdateLayoutScroll(CharPartBodyTypeList);
                break;

            case Type_CharPartType.BODYCOLOR:
                UpdateLayoutScroll(CharPartBodyColorList);
                break;

            case Type_CharPartType.FACESKIN:
                UpdateLayoutScroll(CharPartFaceSkinList);
                break;

            case Type_CharPartType.HAIRCOLOR:
                UpdateLayoutScroll(CharPartHairColorList);
                break;

            case Type_CharPartType.CLOTHESSKIN:
                UpdateLayoutScroll(CharPartClothesSkinList);
                break;
        }

        ApplyCharLook();
    }

    void ApplyCharLook()
    {
        // Each preview is rebuilt from the context and restarted on the stand01 animation, so any
        // rotation or pose set earlier is reset.
        if (CharHandler != null)
        {
            CharHandler.InitCustomObject(CDAccountCreate.Get);
            CharHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01);
        }

        if (CharHandlerComplete != null)
        {
            CharHandlerComplete.InitCustomObject(CDAccountCreate.Get);
            CharHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.stand01);
        }
    }

    public void UpdateCharEditItemList()
    {
        // 원래 장착 정보를 가지고 세팅해둔다.
        CDAccountCreate.Get.SettingPresetEquipItem();

        // 일단 클리어 하고..
        CharPartBodyTypeList.Clear();
        // Lists are cleared before refilling, so calling this again after a body-type change
        // replaces the entries instead of appending to them.
        CharPartBodyColorList.Clear();
        CharPartFaceSkinList.Clear();
        CharPartHairColorList.Clear();
        CharPartClothesSkinList.Clear();

        // 컨텐츠 오픈가능, 사용중에 CharPart만 보여준다.
        List<DBC_CharPartData> i_all_part_list = DBC_CharPartData.GetAll();
        for (int i = 0; i < i_all_part_list.Count; ++i)
        {
            // Parts not flagged IsCreate are never offered here.
            if (!i_all_part_list[i].IsCreate)
                continue;

            // 외형에 맞는 bodyType만 보여준다.
            if ((int)i_all_part_list[i].ReqBodyType == CDAccountCreate.Get.Char_ID || i_all_part_list[i].CharPartType == Type_CharPartType.BODYTYPE)
            {
                // Example: a hair-color part whose ReqBodyType differs from Char_ID is skipped,
                // while every body-type part passes the filter whatever its ReqBodyType.
                switch (i_all_part_list[i].CharPartType)
                {
                    case Type_CharPartType.BODYTYPE:
                        CharPartBodyTypeList.Add(i_all_part_list[i].CharPartId);
                        break;

                    case Type_CharPartType.BODYCOLOR:
                        CharPartBodyColorList.Add(i_all_part_list[i].CharPartId);
                        break;

                    case Type_CharPartType.FACESKIN:
                        CharPartFaceSkinList.Add(i_all_part_list[i].CharPartId);
                        break;

                    case Type_CharPartType.HAIRCOLOR:
                        CharPartHairColorList.Add(i_all_part_list[i].CharPartId);
                        break;

                    case Type_CharPartType.CLOTHESSKIN:
                        CharPartClothesSkinList.Add(i_all_part_list[i].CharPartId);
                        break;
                }
            }
        }
    }
    public void SelectPartItem(DBC_CharPartData CharPartData)
    {
        nSelectCharPartId = CharPartData.CharPartId;

        if (CharPartData.CharPartType == Type_CharPartType.BODYTYPE)
        {
            // The body-type part ID is stored directly as Char_ID, which is also the key used for
            // the character table lookup below.
            CDAccountCreate.Get.Char_ID = CharPartData.CharPartId;

            // 바뀐 깡통 캐릭터에 따라서 해당 종족의 기본 장착아이템으로 바꾸고 적용.
            DBC_CharData i_char_table = DBC_CharData.GetData(CDAccountCreate.Get.Char_ID);
            // If no character row exists, the previous part IDs stay in place and only Char_ID
            // changes.
            if (i_char_table != null)
            {
                // Eye color and hair skin are reset here too, even though they have no selectable
                // list in this window.
                CDAccountCreate.Get.EyeColorDataID = i_char_table.DefaultEyeColorPartId;
                CDAccountCreate.Get.HairSkinDataID = i_char_table.DefaultHairSkinPartId;
                CDAccountCreate.Get.HairColorDataID = i_char_table.DefaultHairColorPartId;
                CDAccountCreate.Get.ClothSkinDataID = i_char_table.DefaultClothSkinPartId;
                CDAccountCreate.Get.BodyColorDataID = i_char_table.DefaultBodyColorPartId;
                CDAccountCreate.Get.FaceSkinDataID = i_char_table.DefaultFaceSkinPartId;
            }

            // Lists are rebuilt because every list except body type is filtered by Char_ID.
            UpdateCharEditItemList();
            ApplyCharLook();

        }
        else if (CharPartData.CharPartType == Type_CharPartType.BODYCOLOR)
        {
            CDAccountCreate.Get.BodyColorDataID = CharPartData.CharPartId;

            ApplyCharLook();
        }
        else if (CharPartData.CharPartType == Type_CharPartType.FACESKIN)
        {
            CDAccountCreate.Get.FaceSkinDataID = CharPartData.CharPartId;

            ApplyCharLook();
        }
        else if (CharPartData.CharPartType == Type_CharPartType.HAIRCOLOR)
        {
            CDAccountCreate.Get.HairColorDataID = CharPartData.CharPartId;

            ApplyCharLook();
        }
        else if (CharPartData.CharPartType == Type_CharPartType.CLOTHESSKIN)
        {
            CDAccountCreate.Get.ClothSkinDataID = CharPartData.CharPartId;

            ApplyCharLook();
        }
    }

    public void OnClickCharRotCW()
    {
        // The two direction flags form a four-step cycle; clockwise goes left-front, left-back,
        // right-back, right-front and back to left-front, changing one flag per click.
        if (CharHandler != null && CharHandler.CharObj != null)
        {
            RsObjectChar char_obj = CharHandler.CharObj;

            if (char_obj.SkelAnimControl.IsDirLeft)
            {
                // LEFT
                if (char_obj.SkelAnimControl.IsDirFront)
                {
                    char_obj.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    char_obj.SkelAnimControl.IsDirLeft = false;
                }
            }
            else
            {
                // RIGHT
                if (char_obj.SkelAnimControl.IsDirFront)
                {
                    char_obj.SkelAnimControl.IsDirLeft = true;
                }
                else
                {
                    char_obj.SkelAnimControl.IsDirFront = true;
                }
            }
        }
    }
    public void OnClickCharRotCCW()
    {
        // Counter-clockwise walks the same four states in reverse: left-front, right-front,
        // right-back, left-back and back to left-front.
        if (CharHandler != null && CharHandler.CharObj != null)
        {
            RsObjectChar char_obj = CharHandler.CharObj;

            if (char_obj.SkelAnimControl.IsDirLeft)
            {
                // LEFT
                if (char_obj.SkelAnimControl.IsDirFront)
                {
                    char_obj.SkelAnimControl.IsDirLeft = false;
                }
                else
                {
                    char_obj.SkelAnimControl.IsDirFront = true;
                }
            }
            else
            {
                // RIGHT
                if (char_obj.SkelAnimControl.IsDirFront)
                {
                    char_obj.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    char_obj.SkelAnimControl.IsDirLeft = true;
                }
            }
        }
    }

    public void OnClickTreeYellow()
    {
        // Each colour button passes a fixed tree ID into TreeChange.
        TreeChange(3001);
    }

    public void OnClickTreeRed()
    {
        TreeChange(3000);
    }

    public void OnClickTreeGreen()
    {
        TreeChange(3003);
    }

    public void OnClickTreeBlue()
    {
        TreeChange(3002);
    }

    void ApplyTreeLook()
    {
        if (this.TreeHandler != null)
        {
            // Respawns the tree object for the stored ID each time; ID 3099 starts on farm_stand01
            // and every other ID on farm_selecting03.
            this.TreeHandler.SpawnFieldObjectInUI(CDAccountCreate.Get.StarTreeID);
            if (CDAccountCreate.Get.StarTreeID == 3099)
            {
                TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
            else
            {
                TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
        }
        if (this.TreeHandlerComplete != null)
        {
            this.TreeHandlerComplete.SpawnFieldObjectInUI(CDAccountCreate.Get.StarTreeID);
            if (CDAccountCreate.Get.StarTreeID == 3099)
            {
                TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
            else
            {
                TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
        }
    }

    void TreeChange(int treeID)
    {
        // Choosing the tree already stored only replays its look. Because the coroutine writes
        // StarTreeID before waiting, clicking the same tree again during the wait lands here and
        // shows it at once.
        if (CDAccountCreate.Get.StarTreeID != treeID)
        {
            if (this.TreeChangeEffect != null && TreeChangeWaitSeconds > 0f)
            {
                // Stops any pending change so its delayed ApplyTreeLook does not run; only the
                // latest clicked tree is shown after the wait.
                StopAllCoroutines();
                StartCoroutine(_TreeChange(treeID));
            }
            else
            {
                CDAccountCreate.Get.StarTreeID = treeID;
                ApplyTreeLook();
            }
            
        }
        else
        {
            ApplyTreeLook();
        }
        
    }

    IEnumerator _TreeChange(int treeID)
    {
        // The ID is stored before the wait, so a confirm during the delay already uses the new
        // tree.
        CDAccountCreate.Get.StarTreeID = treeID;

        // Switching the effect off before on restarts it even if it is still active from a
        // previous change.
        RsUtil.SetActive(TreeChangeEffect, false);
        RsUtil.SetActive(TreeChangeEffect, true);

        yield return new WaitForSeconds(TreeChangeWaitSeconds);

        ApplyTreeLook();
    }

    public void OnClickTreeSelectComplete()
    {
        // Without item data for the stored tree ID the button does nothing and no confirmation box
        // appears.
        DBC_ItemData i_data = DBC_ItemData.GetData(CDAccountCreate.Get.StarTreeID);
        if (i_data == null)
        {
            return;
        }

        // The tree item's name is passed as an argument to the confirmation text; only a YES
        // answer advances to name input.
        RsString.MsgBox(Ref_MessageBox.Make_Account_Confirm_Tree, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            if (result == Type_MessageBoxResult.YES)
            {
                if (SubState != null)
                {
                    // Confirming again in the same showing moves the state but does not log a
                    // second time.
                    if (!sendLog)
                    {
                        RsPlatformMgr platform = RsPlatformMgr.Get;
                        platform.Write_ActionLog(RsPlatformMgr.eActionLog.CharacterCreation);
                        sendLog = true;
                    }
                    SubState.SetState(eRsUISubState.CreateAccount_InputName);
                }
            }
        }, i_data.Name);
    }

    public void OnClickCreateComplete()
    {
        string name = string.Empty;
        if (InputNickName != null)
        {
            name = InputNickName.value;
        }

        // Empty names and names with a space get the blank-name message; for example "a b" fails
        // here.
        if (string.IsNullOrEmpty(name) || name.Contains(" "))
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Blank);
            return;
        }

        //문자검사
        if (IsCheckAllowChar(name) == false || name.Length < 2)
        {
            //아이디 생성 실패 (글자 조합)
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
            return;
        }

        //캐릭터 닉네임
        CDAccountCreate.Get.NickName = name;

        //닉네임 중복체크 + 계정생성 요청.
        RsRequest.Do_CheckNickName(name);
    }

    //생명의나무, 인사말 튜토리얼 
    public void OnClickObjectSelect()
    {
        // Each tree preview replays its selecting animation only when it has a spawned object,
        // using the same 3099 split as ApplyTreeLook but with farm_selecting01; the completion
        // character plays touch_tree.
        if (this.TreeHandler != null && TreeHandler.FieldObj != null)
        {
            if (CDAccountCreate.Get.StarTreeID == 3099)
            {
                TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            else
            {
                TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
        }
        if (this.TreeHandlerComplete != null && TreeHandlerComplete.FieldObj != null)
        {
            if (CDAccountCreate.Get.StarTreeID == 3099)
            {
                this.TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
            else
            {
                TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
        }
        if (CharHandlerComplete != null && CharHandlerComplete.CharObj != null)
        {
            CharHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.touch_tree, null, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }

    bool IsCheckAllowChar(string name)
    {
        // Accepts ASCII digits and letters, plus code points from 19968 to 40917 inclusive;
        // anything else, such as 'é' or '_', returns false. An empty string returns true, so
        // callers check emptiness separately.
        for (int i = 0; i < name.Length; i++)
        {
            char index = name[i];

            // 사용 가능 '숫자, 아스키 영문, 한자'
            if ((index >= '0' && index <= '9') ||
                (index >= 'A' && index <= 'Z') ||
                (index >= 'a' && index <= 'z'))
            {
                continue;
            }

            int code = System.Convert.ToInt32(index);
            if (19968 <= code && code <= 40917)
            {
                continue;
            }

            return false;
        }

        return true;
    }
}

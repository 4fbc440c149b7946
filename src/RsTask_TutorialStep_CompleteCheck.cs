/*
 * Holds the tutorial until the player performs one configured action, then can wait for a matching
 * server response and record a save point. _DoTask publishes the expected action into shared
 * fields on RsTutorialManager, unlocks the input that action needs, hides the click mask after a
 * short delay and runs CheckComplete. CheckComplete polls, once per frame, values that other game
 * code writes into the manager. Afterwards the mask is shown again, and init clears every tracked
 * value and locks item dragging. When the skip flag is set, the action wait is bypassed, but the
 * network check and the save-point handling still run.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 특정 액션 발생 체크 후 다음 스텝으로 진행
/// </summary>
[RsTaskTitle("스텝 완료 조건 확인")]
[System.Serializable]
public class RsTask_TutorialStep_CompleteCheck : RsTask_TutorialStep
{
    /// <summary>
    /// Chooses both the input unlock done in _DoTask and the switch case in CheckComplete that ends
    /// the wait.
    /// </summary>
    public TCompleteType completeType;
    /// <summary>
    /// For DROP_CLOTH, _DoTask overwrites this with one of the two cloth ids.
    /// </summary>
    public int Target_ObjectId = 0;                         //아이템 터치, 롱터치 , 배치, 구매, 판매
    /// <summary>
    /// The start and end coordinates bound an inclusive rectangle for MOVE_CHAR and
    /// TOUCH_FIELD_COORD. MOVE_OBJECT and the published TargetTileCoord use only the start corner.
    /// </summary>
    public int Target_TileCoord_X;                          //좌표 이동완료, 좌표터치
    public int Target_TileCoord_Y;
    public int Target_TileCoordEnd_X;
    public int Target_TileCoordEnd_Y;

    /// <summary>
    /// Compared for equality, not as a minimum. PLANT_CROPS and HARVEST need the manager's counter
    /// to equal it, and so does BUY_FARM with BuyFarmCount.
    /// </summary>
    public int Target_Amount;                               //파밍, 크래프팅 개수 체크
    public TUIType Target_UI_Type;
    /// <summary>
    /// For UIMODE this is compared with the name from RsUIUtils.eRsUIMode_GetName. For UIWINDOW,
    /// Target_UI_Window_Str is converted to a window type instead.
    /// </summary>
    public string Target_UI_Mode_Str = string.Empty;
    public string Target_UI_Window_Str = string.Empty;
    public string TargetButtonName = string.Empty;
    private string TargetSubStateName = string.Empty;

    public int Target_ClothId_Male;
    public int Target_ClothId_Female;
    /// <summary>
    /// When true, CheckComplete also waits for the server response type chosen by CheckResType
    /// before it saves.
    /// </summary>
    public bool NeedCheck_Network_Sucess = false;
    public TChechResType CheckResType;
    private float HideClickMask_Delay = 0.3f;

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        // Skipped steps still go through CheckComplete, so a save point reached while skipping is
        // still saved and can end the skip.
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
            yield return StartCoroutine(CheckComplete());
        }
        else
        {
            // Set before any wait, so input handling can compare incoming actions with the
            // expected type.
            RsTutorialManager.GET.CurrentCompleteType = completeType;
            if (completeType == TCompleteType.BUTTON_CLICK)
            {
                RsTutorialManager.GET.Click_Target_Button_Name = TargetButtonName;
                // The button step opens UI input here. CheckComplete sets Lock_UI_Open again once
                // the named button is clicked.
                RsTutorialManager.GET.Lock_UI_Open = false;
            }
            else if (completeType == TCompleteType.PLANT_CROPS)
            {
                if (ObjectManager.instance != null)
                {
                    // Planting turns on the object manager's IgnoreTimer; init turns it off again
                    // after the step.
                    ObjectManager.instance.IgnoreTimer = true;
                }

                RsTutorialManager.GET.LockItemDrag = false;
            }
            else if (completeType == TCompleteType.DROP_ITEM)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            }
            else if (completeType == TCompleteType.DROP_CLOTH)
            {
                RsTutorialManager.GET.LockItemDrag = false;
                // Gender 1 selects Target_ClothId_Female and 2 selects Target_ClothId_Male. Any
                // other value keeps the configured Target_ObjectId.
                if (RsGlobalUserMgr.Get.MyData.Profile.Gender == 1)
                {
                    Target_ObjectId = Target_ClothId_Female;
                }
                else if (RsGlobalUserMgr.Get.MyData.Profile.Gender == 2)
                {
                    Target_ObjectId = Target_ClothId_Male;
                }
            }
            else if (completeType == TCompleteType.MOVE_OBJECT)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            }
            else if (completeType == TCompleteType.HARVEST)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            }
            else if (completeType == TCompleteType.BUY_FARM)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            }

            yield return new UnityEngine.WaitForSeconds(HideClickMask_Delay);
            // The mask is hidden only after the delay and after the expected action is published.
            // ShowClickMask below raises it again once CheckComplete returns.
            RsTutorialManager.GET.HideClickMask();
            yield return StartCoroutine(CheckComplete());
        }

        RsTutorialManager.GET.ShowClickMask();
        // Resets the action values so nothing from this step can satisfy the next one. For
        // example, a TouchedItemId left at 5 would end a later TOUCH_OBJECT step for item 5 on its
        // first frame.
        init();

        yield return new UnityEngine.WaitForFixedUpdate();
    }

    /// <summary>
    /// Returns every value the completion cases read to its idle value, locks item dragging again
    /// and turns the object timer back on. It runs after each CompleteCheck step, whether skipped
    /// or not.
    /// </summary>
    private void init()
    {
        RsTutorialManager.GET.CurrentCompleteType = TCompleteType.None;
        RsTutorialManager.GET.TouchedItemId = 0;
        RsTutorialManager.GET.LongTouchedItemId = 0;
        RsTutorialManager.GET.BuyItemId = 0;
        RsTutorialManager.GET.SellItemId = 0;
        RsTutorialManager.GET.Farm_ItemId = 0;
        RsTutorialManager.GET.HarvestOne_ItemId = 0;
        RsTutorialManager.GET.Harvest_Now_ItemId = 0;
        RsTutorialManager.GET.BuyFarmCount = 0;
        RsTutorialManager.GET.Crops_Plants_Count = 0;
        RsTutorialManager.GET.Click_Button_Name = string.Empty;
        RsTutorialManager.GET.Drop_TargetId = 0;
        RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
        RsTutorialManager.GET.Harvest_Item_Count = 0;
        RsTutorialManager.GET.LockItemDrag = true;
        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.IgnoreTimer = false;
        }
    }

    /// <summary>
    /// Inclusive range test on both axes. With start (3,4) and end (5,6), the tile (5,4) matches
    /// and (6,4) does not. An end lower than its start on either axis means no tile can match.
    /// </summary>
    private bool CheckTileCoord(TileCoord coord)
    {
        bool X_Match = false;
        bool Y_Match = false;

        if (coord.x >= Target_TileCoord_X && coord.x <= Target_TileCoordEnd_X)
        {
            X_Match = true;
        }

        if (coord.y >= Target_TileCoord_Y && coord.y <= Target_TileCoordEnd_Y)
        {
            Y_Match = true;
        }

        if (X_Match && Y_Match)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Polls once per frame until the configured action is seen, then runs the optional network
    /// wait and the save-point handling. Each case only reads state that other code writes into
    /// RsTutorialManager or the UI, and the loop has no timeout.
    /// </summary>
    private IEnumerator CheckComplete()
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint == false)
        {
            // The target item and the start tile are published so that other code can compare
            // against them.
            RsTutorialManager.GET.TargetItemId = Target_ObjectId;
            RsTutorialManager.GET.TargetTileCoord = new TileCoord(Target_TileCoord_X, Target_TileCoord_Y);

            bool loop = true;
            while (loop)
            {
                // A completeType with no case here, None included, never clears loop, so the step
                // keeps waiting.
                switch (completeType)
                {
                    case TCompleteType.TOUCH_OBJECT:
                        if (Target_ObjectId == RsTutorialManager.GET.TouchedItemId)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.LONG_TOUCH:
                        if (Target_ObjectId == RsTutorialManager.GET.LongTouchedItemId)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.MOVE_CHAR:
                        // Completes on the first polled frame where the avatar's tile lies inside
                        // the rectangle.
                        if (CheckTileCoord(RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord))
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.MOVE_OBJECT:
                        // Needs an object currently attached for moving whose tile equals the
                        // start corner exactly.
                        if (ObjectManager.instance.attachObject != null && RsTutorialManager.GET.TargetTileCoord.Equals(ObjectManager.instance.attachObject.MyCoord))
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.BUY_ITEM:
                        if (Target_ObjectId == RsTutorialManager.GET.BuyItemId)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.SELL_ITEM:
                        if (Target_ObjectId == RsTutorialManager.GET.SellItemId)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.PLANT_CROPS:
                        // Both the item id and the exact plant count must match. With
                        // Target_Amount 3, counts of 2 or 4 keep the step waiting.
                        if (Target_ObjectId == RsTutorialManager.GET.Farm_ItemId && Target_Amount == RsTutorialManager.GET.Crops_Plants_Count)
                        {
                            // On completion, the money values from the edit-mode profile are
                            // copied into the player's profile through SetByDB.
                            ZenteDex.Network.UserMoney data = new ZenteDex.Network.UserMoney
                            {
                                cashFree = ZenteDex.GameContext.CDEditMode.Get.EditProfile.Cash_Free,
                                cashPay = ZenteDex.GameContext.CDEditMode.Get.EditProfile.Cash_Pay,
                                heart = ZenteDex.GameContext.CDEditMode.Get.EditProfile.Heart,
                                gold = ZenteDex.GameContext.CDEditMode.Get.EditProfile.Gold
                            };
                            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data);
                            loop = false;
                        }
                        break;
                    case TCompleteType.HARVEST:
                        if (Target_ObjectId == RsTutorialManager.GET.HarvestOne_ItemId && Target_Amount == RsTutorialManager.GET.Harvest_Item_Count)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.HARVEST_NOW:
                        if (Target_ObjectId == RsTutorialManager.GET.Harvest_Now_ItemId)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.CRAFTING_SLIDER_AMOUNT:
                        // Ends only while the crafting window exists and its slider value is
                        // exactly 1f.
                        if (RsUIMode.WindowCraftingMake != null && RsUIMode.WindowCraftingMake.m_CountSlider.value == 1f)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.INVEN_SELL_SLIDER_AMOUNT:
                        if (RsUIMode.WindowItemSell != null && RsUIMode.WindowItemSell.m_CountSlider.value == 1f)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.UI_OPEN:
                        if (Target_UI_Type == TUIType.UIMODE)
                        {
                            if (Target_UI_Mode_Str == RsUIUtils.eRsUIMode_GetName(RsUIMode.Current))
                            {
                                loop = false;
                            }
                        }
                        else if (Target_UI_Type == TUIType.UIWINDOW)
                        {
                            bool IsOpen = RsUIGlobalWindowMgr.Get.IsShowWindow(RsUIUtils.eRsWindowType_GetValue(Target_UI_Window_Str));
                            if (IsOpen)
                            {
                                loop = false;
                            }
                        }
                        break;
                    case TCompleteType.UI_CLOSE:
                        if (Target_UI_Type == TUIType.UIMODE)
                        {
                            if (Target_UI_Mode_Str == RsUIUtils.eRsUIMode_GetName(RsUIMode.EndMode))
                            {
                                loop = false;
                            }
                        }
                        else if (Target_UI_Type == TUIType.UIWINDOW)
                        {
                            // For a window, the step completes as soon as the window is not shown,
                            // which is also true if it was never opened.
                            bool IsOpen = RsUIGlobalWindowMgr.Get.IsShowWindow(RsUIUtils.eRsWindowType_GetValue(Target_UI_Window_Str));
                            if (!IsOpen)
                            {
                                loop = false;
                            }
                        }
                        break;
                    case TCompleteType.BUY_FARM:
                        if (Target_Amount == RsTutorialManager.GET.BuyFarmCount)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.CHAR_SEAT:
                        if (RsObjectHandler.UniqueRoomCharHandler.CharObj.SkelAnimControl.hasSeat)
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.BUTTON_CLICK:
                        // Click_Button_Name is written by button handling. An empty
                        // TargetButtonName matches at once while Click_Button_Name still holds the
                        // empty value set by init.
                        if (TargetButtonName == RsTutorialManager.GET.Click_Button_Name)
                        {
                            loop = false;
                            RsTutorialManager.GET.LockItemDrag = false;
                            RsTutorialManager.GET.Lock_UI_Open = true;
                        }
                        break;
                    case TCompleteType.TOUCH_FIELD_COORD:
                        // Reads the currently selected tile from the input manager; with no
                        // selection, the case keeps waiting.
                        RsFieldTileInfo info = RsInputManager.instance.GetSelectTileInfo();
                        if (info != null && CheckTileCoord(info.coordinate))
                        {
                            loop = false;
                        }
                        break;
                    case TCompleteType.DROP_ITEM:
                        // A Target_ObjectId of 0 never completes this case, and 0 is also the
                        // value init gives Drop_TargetId.
                        if (Target_ObjectId != 0 && Target_ObjectId == RsTutorialManager.GET.Drop_TargetId)
                        {
                            loop = false;
                            RsTutorialManager.GET.LockItemDrag = false;
                        }
                        break;
                    case TCompleteType.DROP_CLOTH:
                        {
                            if ((Target_ObjectId != 0 && Target_ClothId_Male == RsTutorialManager.GET.Drop_TargetId) || Target_ClothId_Female == RsTutorialManager.GET.Drop_TargetId)
                            {
                                loop = false;
                                RsTutorialManager.GET.LockItemDrag = false;
                            }
                        }
                        break;
                }

                yield return new UnityEngine.WaitForEndOfFrame();
            }
        }

        if (NeedCheck_Network_Sucess)
        {
            yield return StartCoroutine(CheckNetworkSucess());
        }

        if (IsNeedSave())
        {
            // A save point already recorded as complete is not sent again, but the skip handling
            // below still runs.
            if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId))
            {
                // On the Valrinor network, the request coroutine is followed by polling
                // IsSaveComplete every frame. Other network kinds save through the tutorial
                // manager's own coroutine.
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    yield return StartCoroutine(RsRequest.Req_TutorialSave(SavePointId));
                    while (RsTutorialManager.GET.IsSaveComplete == false)
                    {
                        yield return new UnityEngine.WaitForEndOfFrame();
                    }
                }
                else
                {
                    yield return StartCoroutine(RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId, false));
                }
            }
                

            // Reaching a save point, also one already complete, ends skipping unless this step
            // asks to keep skipping the steps after it.
            if(RsTutorialManager.GET.ignoreUntilNextSavePoint)
            {
                if (IgnoreNextSteps)
                {
                    RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
                }
                else
                {
                    RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
                }
            }

            yield return new UnityEngine.WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Waits until the response type stored in RsTutorialManager.CheckResType matches the expected
    /// kind. A null or different type keeps it polling every frame. On other network kinds it only
    /// waits one frame.
    /// </summary>
    private IEnumerator CheckNetworkSucess()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            bool isLoop = true;

            while (isLoop)
            {
                // Only the stored type is compared, and init does not clear it, so a matching type
                // already stored ends the wait on the first frame.
                if (RsTutorialManager.GET.CheckResType != null)
                {
                    // A CheckResType value with no case here keeps the loop waiting.
                    switch (CheckResType)
                    {
                        case TChechResType.BUY_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof(ZenteDex.Network.ContinuousBuyGoodsRes))
                            {
                                isLoop = false;
                            }
                            break;
                        case TChechResType.SELL_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof(ZenteDex.Network.SellItemRes))
                            {
                                isLoop = false;
                            }
                            break;
                        case TChechResType.EDIT_COMPLETE:
                            if (RsTutorialManager.GET.CheckResType == typeof(ZenteDex.Network.FieldEditRes))
                            {
                                isLoop = false;
                            }
                            break;
                        case TChechResType.REWARD_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof(ZenteDex.Network.RewardTutorialRes))
                            {
                                isLoop = false;
                            }
                            break;
                        case TChechResType.CRAFT_COMPLETE:
                            if (RsTutorialManager.GET.CheckResType == typeof(ZenteDex.Network.CraftItemRes))
                            {
                                isLoop = false;
                            }
                            break;
                    }
                }

                yield return new UnityEngine.WaitForEndOfFrame();
            }
        }
        else
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
    }

    private void SetButtonsEnable()
    {
        RsUIButton[] buttons = NGUITools.FindActive<RsUIButton>();
        for (int k = 0; k < buttons.Length; k++)
        {
            buttons[k].isEnabled = true;
        }
    }

    /// <summary>
    /// 해당 스텝이 서버 저장포인트 일 시 true
    /// </summary>
    /// <returns></returns>
    public bool IsNeedSave()
    {
        // CheckComplete uses this to decide whether to save and whether skipping may end.
        return NeedSave;
    }

    public string GuiTitle()
    {
        return "스텝 완료 조건 확인";
    }

    override public string GuiDesc()
    {
        return string.Format("{0}", new object[] { " " });
    }
}

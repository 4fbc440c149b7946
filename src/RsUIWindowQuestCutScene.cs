/*
 * Plays the cutscenes attached to a quest. OpenCutScene collects the quest's cutscene ids in table
 * order and enters cutscene UI mode. OnShowAfter then sets up the NPC tweens and shows the first
 * scene. Each SetNextCutScene call applies one table row: NPC slots and their IN/TALK/OUT actions,
 * the avatar emotion buttons and the background. The call then moves the index forward. Scenes
 * advance on a tap or when all NPC movement tweens finish, and the scene ends when the list runs
 * out or is skipped. On hide, the NPC slots are reset and the quest info is handed back to the
 * quest main window.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDQuestCutScene))]
public class RsUIWindowQuestCutScene : RsUIWindow {

    public RsObjectHandler ObjectHandlerMe;
    /// <summary>
    /// Three NPC slots are expected: ObjectHandlerNpc, TweenPositionNpc and NpcDialogue are indexed
    /// 0 to 2 in parallel. Table positions 1 to 3 map to these slots.
    /// </summary>
    public RsObjectHandler[] ObjectHandlerNpc;
    public TweenPosition[] TweenPositionNpc;
    public RsUITweenAnimPlayer[] NpcDialogue;
    public float NpcMoveTime;
    public float NpcMoveDistance;

    private List<int> CutSceneIDList = new List<int>();
    private int CurSceneIndex;

    /// <summary>
    /// Kept from OpenCutScene so that OnHideAfter can pass it back to the quest main window.
    /// </summary>
    private ZenteDex.GameContext.CDQuestInfo mQuestInfo;

    private DBC_QuestCutSceneTable CurCutSceneTableData;

    public UITexture BgTexture;

    /// <summary>
    /// Name of the background now shown. It is compared with each scene's name so that a texture is
    /// reloaded only when the name changes.
    /// </summary>
    private string m_BgTextureName = string.Empty;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDQuestCutScene.Get);

        ObjectHandlerMe.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);

        // Every NPC tween starts NpcMoveDistance to the side of its resting place and takes
        // NpcMoveTime, so an IN slides the NPC into place and an OUT slides it back out.
        foreach (TweenPosition tp in TweenPositionNpc)
        {
            tp.duration = NpcMoveTime;
            tp.from = new Vector3(NpcMoveDistance, 0, 0);
        }
        SetNextCutScene();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Clears all three slots and rewinds their tweens, so the next cutscene starts with no
        // NPCs and fresh tween state.
        ObjectHandlerNpc[0].DespawnObject(false);
        ObjectHandlerNpc[1].DespawnObject(false);
        ObjectHandlerNpc[2].DespawnObject(false);

        TweenPositionNpc[0].PlayForwardWithReset();
        TweenPositionNpc[1].PlayForwardWithReset();
        TweenPositionNpc[2].PlayForwardWithReset();

        CDQuestCutScene.Get.Init();

        // The saved quest info is returned to the quest main window after the context has been
        // reset.
        RsUIMode.WindowQuestMain.SetQuestInfo(mQuestInfo);
    }

    #region ICS_CutScene
    /// <summary>
    /// Ids are kept in table order; a quest with no matching rows gives an empty list, and the
    /// first SetNextCutScene then exits at once.
    /// </summary>
    public void OpenCutScene(CDQuestInfo QuestInfo)
    {
        mQuestInfo = QuestInfo;

        CutSceneIDList.Clear();

        List<DBC_QuestCutSceneTable> tAll = DBC_QuestCutSceneTable.GetAll();

        for (int i = 0; i < tAll.Count; ++i )
        {
            if (tAll[i].QuestId == QuestInfo.m_QuestId)
            {
                CutSceneIDList.Add(tAll[i].CutSceneId);
            }
        }

        CurSceneIndex = 0;

        ObjectHandlerMe.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
        // The scene itself starts later, when this window's OnShowAfter calls SetNextCutScene.
        RsUIMode.Begin(eRsUIMode.Cut_Scene, RsUIMode.eOption.useWindowTask);
    }
    #endregion ~ICS_CutScene

    #region

    private void SetNextCutScene()
    {
        // Running past the last id ends the cutscene the same way as the skip button does.
        if (CurSceneIndex >= CutSceneIDList.Count)
        {
            CutSceneExit();
            return;
        }

        // Clears the shared context, so NPC bubbles and emotions from the previous scene do not
        // carry over.
        CDQuestCutScene.Get.Init();

        DBC_QuestCutSceneTable tTable = DBC_QuestCutSceneTable.GetData(CutSceneIDList[CurSceneIndex]);

        CurCutSceneTableData = tTable;

        for (int i = 0; i < tTable.NpcIdArray.Length; ++i)
        {
            // 컷씬 테이블데이터의 position(1~3)에 1을 빼서 인덱스로 사용한다
            int tNpcIndex = tTable.NpcPosArray[i] - 1;

            // An NPC is respawned only when its slot's NPC id changes. A character that stays
            // across scenes is not recreated, though its animation is still reset below.
            if( ObjectHandlerNpc[tNpcIndex].DisplayNpcID != tTable.NpcIdArray[i] )
            {
                ObjectHandlerNpc[tNpcIndex].DisplayNpcID = tTable.NpcIdArray[i];
                ObjectHandlerNpc[tNpcIndex].SpawnObject();
            }
            ObjectHandlerNpc[tNpcIndex].SettingStartAnimInfo(tTable.NpcAnimArray[i], string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);

            switch(tTable.NpcActionArray[i])
            {
                // IN makes the NPC face left and replays the tween from the offset into place.
                case Type_NpcActionType.IN:
                    if(null != ObjectHandlerNpc[tNpcIndex].CharObj && null != ObjectHandlerNpc[tNpcIndex].CharObj.SkelAnimControl)
                    {
                        ObjectHandlerNpc[tNpcIndex].CharObj.SkelAnimControl.IsDirLeft = true;
                    }

                    if(null != TweenPositionNpc[tNpcIndex])
                    {
                        TweenPositionNpc[tNpcIndex].enabled = true;
                        TweenPositionNpc[tNpcIndex].PlayForwardWithReset();
                        TweenPositionNpc[tNpcIndex].PlayForward();
                    }
                    break;
                case Type_NpcActionType.TALK:
                    switch(tNpcIndex)
                    {
                        case 0:
                            SetNpcInfo(CDQuestCutScene.Get.Npc0, tTable.NpcIdArray[i], tTable.NpcScriptArray[i], NpcDialogue[0]);
                            break;
                        case 1:
                            SetNpcInfo(CDQuestCutScene.Get.Npc1, tTable.NpcIdArray[i], tTable.NpcScriptArray[i], NpcDialogue[1]);
                            break;
                        case 2:
                            SetNpcInfo(CDQuestCutScene.Get.Npc2, tTable.NpcIdArray[i], tTable.NpcScriptArray[i], NpcDialogue[2]);
                            break;
                    }
                    break;
                // OUT makes the NPC face right and plays the tween in reverse, back to the offset.
                case Type_NpcActionType.OUT:
                    if (null != ObjectHandlerNpc[tNpcIndex].CharObj && null != ObjectHandlerNpc[tNpcIndex].CharObj.SkelAnimControl)
                    {
                        ObjectHandlerNpc[tNpcIndex].CharObj.SkelAnimControl.IsDirLeft = false;
                    }
                    if(null != TweenPositionNpc[tNpcIndex])
                    {
                        TweenPositionNpc[tNpcIndex].PlayReverseWithReset();
                        TweenPositionNpc[tNpcIndex].PlayReverse();
                    }
                    break;
            }
        }

        // If the first emotion is NOTHING, the avatar is hidden. Otherwise up to six emotion icons
        // fill Emotion0 to Emotion5, in the same order that SetUserEmotion indexes. An empty array
        // shows the avatar with no emotions set.
        if (tTable.MyAvataAnimArray.Length > 0)
        {
            if (tTable.MyAvataAnimArray[0] == Ref_UserEmotion.NOTHING)
            {
                CDQuestCutScene.Get.IsShowMyAvata = false;
                ObjectHandlerMe.gameObject.SetActive(false);
            }
            else
            {
                CDQuestCutScene.Get.IsShowMyAvata = true;
                ObjectHandlerMe.gameObject.SetActive(true);
                for (int i = 0; i < tTable.MyAvataAnimArray.Length; ++i)
                {
                    DBC_UserEmotion tUserEmotion = DBC_UserEmotion.GetData((int)tTable.MyAvataAnimArray[i]);
                    switch (i)
                    {
                        case 0:
                            CDQuestCutScene.Get.Emotion0 = tUserEmotion.MediumIcon;
                            break;
                        case 1:
                            CDQuestCutScene.Get.Emotion1 = tUserEmotion.MediumIcon;
                            break;
                        case 2:
                            CDQuestCutScene.Get.Emotion2 = tUserEmotion.MediumIcon;
                            break;
                        case 3:
                            CDQuestCutScene.Get.Emotion3 = tUserEmotion.MediumIcon;
                            break;
                        case 4:
                            CDQuestCutScene.Get.Emotion4 = tUserEmotion.MediumIcon;
                            break;
                        case 5:
                            CDQuestCutScene.Get.Emotion5 = tUserEmotion.MediumIcon;
                            break;
                    }
                }
            }
        }
        else
        {
            CDQuestCutScene.Get.IsShowMyAvata = true;
            ObjectHandlerMe.gameObject.SetActive(true);
        }

        if (null != BgTexture && tTable.CutSceneBg.Length > 0)
        {
            string tOldBgTexture = m_BgTextureName;
            m_BgTextureName = tTable.CutSceneBg;

            // Same name as the last scene: the current texture is kept and nothing is loaded.
            if (tOldBgTexture != m_BgTextureName)
            {
                if (null != BgTexture.mainTexture)
                {
                    // The old texture is detached and then freed, with DestroyTexture when async
                    // loading is possible and Resources.UnloadAsset otherwise. The
                    // Sprites_nonAtlas bundle is then unloaded and the global texture-GC flag is
                    // raised.
                    var tTex = BgTexture.mainTexture;
                    BgTexture.mainTexture = null;

                    if (RsUtil.IsCanLoadAsync == true)
                    {
                        RsUtil.DestroyTexture(ref tTex);
                    }
                    else
                    {
                        BgTexture.mainTexture = null;
                        Resources.UnloadAsset(tTex);
                    }

                    RsUtil.UnloadAssetBundle(eBundleNameType.Sprites_nonAtlas.ToString());
                    RsGlobalGameStatusMgr.IsGC_TextureDestroy = true;
                }

                // Loaded from the same Sprites_nonAtlas path and bundle; a failed load leaves the
                // texture empty.
                Texture tNewBgTexture = RsUtil.ResourcesLoad<Texture>(string.Format("Sprites_nonAtlas/{0}", tTable.CutSceneBg), eBundleNameType.Sprites_nonAtlas);
                if (null != tNewBgTexture)
                {
                    BgTexture.mainTexture = tNewBgTexture;
                }
            }
        }

        EventExecuteUpdateInfo();

        // Moved forward only after the scene is applied, so the next call reads the following id.
        ++CurSceneIndex;
    }

    /// <summary>
    /// A tap does nothing while any of the three NPC tweens is still active. Once they stop,
    /// OnTweenPositionFinished advances on its own.
    /// </summary>
    public void OnClickNextScene()
    {
        for (int i = 0; i < 3; ++i)
        {
            if(TweenPositionNpc[i].isActiveAndEnabled)
            {
                return;
            }
        }

        SetNextCutScene();
    }

    public void OnClickSkip()
    {
        CutSceneExit();
    }

    /// <summary>
    /// The quest step check runs before cutscene mode ends; hiding the window then triggers
    /// OnHideAfter's cleanup.
    /// </summary>
    private void CutSceneExit()
    {
        RsUIMode.WindowQuestMain.QuestStepCheck();
        RsUIMode.End(eRsUIMode.Cut_Scene, RsUIMode.eOption.useWindowTask);
    }

    public void OnClickUserEmotion0()
    {
        SetUserEmotion(0);
    }

    public void OnClickUserEmotion1()
    {
        SetUserEmotion(1);
    }

    public void OnClickUserEmotion2()
    {
        SetUserEmotion(2);
    }

    public void OnClickUserEmotion3()
    {
        SetUserEmotion(3);
    }

    public void OnClickUserEmotion4()
    {
        SetUserEmotion(4);
    }

    public void OnClickUserEmotion5()
    {
        SetUserEmotion(5);
    }

    /// <summary>
    /// Index is the button number 0 to 5 and reads the current scene's MyAvataAnimArray at that
    /// position. It plays that emotion's animation on the player avatar.
    /// </summary>
    private void SetUserEmotion(int Index)
    {
        DBC_UserEmotion tUserEmotion = DBC_UserEmotion.GetData((int)CurCutSceneTableData.MyAvataAnimArray[Index]);
        ObjectHandlerMe.SettingStartAnimInfo(tUserEmotion.AnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);
    }

    /// <summary>
    /// Returns the NPC whose tween finished to its standing animation. Once no NPC tween is active,
    /// the next scene starts by itself, so a scene with only IN or OUT moves needs no tap.
    /// </summary>
    public void OnTweenPositionFinished(RsObjectHandler ObjectHandler)
    {
        foreach (RsObjectHandler tHandler in ObjectHandlerNpc)
        {
            if (tHandler == ObjectHandler)
            {
                tHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            if (TweenPositionNpc[i].isActiveAndEnabled)
            {
                return;
            }
        }

        SetNextCutScene();
    }

    private void SetNpcInfo(CDQuestCutSceneNpc cdNpc, int NpcID, string NpcScript, RsUITweenAnimPlayer NpcDialogue)
    {
        DBC_NpcData tTable = DBC_NpcData.GetData(NpcID);

        // IsVisible is set to true just above, so a non-null bubble is always enabled.
        cdNpc.IsVisible = true;
        cdNpc.Name = tTable.NpcName;
        cdNpc.Dialogue = RsString.GetWithFormat(this, NpcScript, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

        if (cdNpc.IsVisible && null != NpcDialogue)
        {
            NpcDialogue.SelfEnable();
        }
    }
    #endregion
}

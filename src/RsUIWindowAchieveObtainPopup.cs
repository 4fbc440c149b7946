/*
 * Fills a popup with an achievement's medal icon, name and description, then runs
 * EventExecuteUpdateInfo. Clicking the popup opens the Achievement UI mode.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;


public class RsUIWindowAchieveObtainPopup : RsUIWindow
{
    public float ObtainDelay;

    public UISprite Sprite_Medal;
    public UILabel Label_name;
    public UILabel Label_des;



    List<long> AlarmedList = new List<long>();


    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }



    public void SetData(CDAchievementInfo info)
    {
        // SetData reads every value through info.AchievementData, so that must be non-null.
        Sprite_Medal.spriteName = info.AchievementData.IconId;
        Label_name.text = info.AchievementData.AchieveName;
        Label_des.text = info.AchievementData.AchieveDescription;


        EventExecuteUpdateInfo();
    }



    public void OnClick()
    {
        RsUIMode.Begin(eRsUIMode.Achievement);
    }



    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }
}

/*
 * Stores one UI mode's settings: the mode, a limit option, a name and a list of window entries,
 * each with a window type, default visibility and optional sub-state names. Each entry also keeps
 * a private per-previous-mode show flag, changed only through its set and clear methods.
 * RsUIModeArgs pairs a current mode with an end mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUIModeArgs : EventArgs 
{
    public eRsUIMode CurrentMode;
    public eRsUIMode EndMode;
    /// <summary>
    /// EndMode falls back to None when only the current mode is given.
    /// </summary>
    public RsUIModeArgs(eRsUIMode current, eRsUIMode end = eRsUIMode.None)
    {
        this.CurrentMode = current;
        this.EndMode = end;
    }
}


[Serializable]
public class RsUIModeData
{
    public eRsUIMode ModeType;
    public eRsUILimitOption LimitOptionOr;

    public string ModeName = string.Empty; // 보여줄지 end modeName
    public List<RsUIModeWindowInfo> ShowWindowInfos = new List<RsUIModeWindowInfo>();
    
    public RsUIModeData()
    { 
    }

    /// <summary>
    /// The new entry has type None, name "None", shows by default and uses no sub-state.
    /// </summary>
    public void AddInfo()
    { 
        ShowWindowInfos.Add(new RsUIModeWindowInfo());
    }

    public bool HaveWindowType
    { 
        get{
            // Stops at the first entry whose type is not None; an empty list yields false.
            for (int i = 0; i < ShowWindowInfos.Count; ++i)
            {
                RsUIModeWindowInfo info = ShowWindowInfos[i];
                if (info.WindowType != eRsWindowType.None)
                    return true;
            }
            return false;
        }
    }
    
}

[Serializable]
public class RsUIModeWindowInfo
{
    public eRsWindowType WindowType = eRsWindowType.None;
    public string WindowName = "None";
    public bool IsDefaultShow = true;
    public bool UseSubState = false;

    [RsEnumString(typeof(eRsUISubState))]
    public string CustomSubState = string.Empty; // 서브스테이트가 있으면 지정함

    [RsEnumString(typeof(eRsUISubState))]
    public string CustomSubStateByEndMode = string.Empty; // 이전 모드마다 다르게 지정함

    Dictionary<eRsUIMode, bool> PrevModeShowDic = new Dictionary<eRsUIMode, bool>(); // for beforeMode show

    public RsUIModeWindowInfo()
    { 
    }

    public void ClearPrevModeShow()
    {
        PrevModeShowDic.Clear();
    }

    public void SetPrevModeShow(eRsUIMode prevMode, bool show)
    { 
        // Assigning through the indexer replaces an earlier flag for the same mode instead of
        // throwing.
        PrevModeShowDic[prevMode] = show;
    }

    public bool IsPrevModeShow(eRsUIMode prevMode)
    { 
        bool prevMode_show = false;
        // A mode that was never set and one set to false both give false.
        if (PrevModeShowDic.TryGetValue(prevMode, out prevMode_show))
            return prevMode_show;
        return false;
    }
}

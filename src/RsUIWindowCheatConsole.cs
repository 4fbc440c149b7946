/*
 * Runs a debug console window. Text lines are appended to m_ConsoleList and drawn through a
 * recycled list view, whose item-changed callback fills each visible slot with the line at the
 * matching index. On awake the window also shows the build version and revision labels, and on
 * hide it reinitializes the MyChar display objects.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;
using System.IO;

public class RsUIWindowCheatConsole : RsUIWindow
{
    public RsUIListView m_ConsoleUIListView;
    RsUIConsoleSlot[] m_ConslotSlots;

    public List<string> m_ConsoleList = new List<string>();
    public UIInput m_Input;
    public UILabel m_ResultLabel;
    public UILabel m_BuildLabel;
    public UILabel m_RevisionLabel;
    public UILabel m_TestCharCountLabel;

    string[] cheatCommandArray = new string[] { ".item", ".level", ".value", ".all", ".log" };

    public bool IsIgnoreInvenCount = true;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_ConsoleUIListView != null)
        {
            m_ConslotSlots = m_ConsoleUIListView.gameObject.GetComponentsInChildren<RsUIConsoleSlot>();

            if (m_ConslotSlots != null)
            {
                for (int i = 0; i < m_ConslotSlots.Length; ++i)
                {

                    // Reorders the array so entry i is the list view's i-th direct child. The item
                    // callback looks slots up by listIndex, so this order has to match the
                    // children.
                    m_ConslotSlots[i] = m_ConsoleUIListView.transform.GetChild(i).GetComponent<RsUIConsoleSlot>();
                }
            }
        }

        m_ConsoleUIListView.onListViewItemChanged = OnItemConsolelotIndexChanged;

        RsUtil.SetActive(m_BuildLabel, true);
        RsUtil.SetActive(m_RevisionLabel, true);
        RsUtil.SetLabelText(m_BuildLabel, string.Format("Build Version : {0}", RsBuildVersion.BuildVersion));
        RsUtil.SetLabelText(m_RevisionLabel, string.Format("Last Revision : {0}", RsBuildVersion.RevisionNumber));
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    /// <summary>
    /// Reports whether the NG word file exists in the documents folder. The count comes from the
    /// manager's loaded list in both branches.
    /// </summary>
    void CheckNGWord()
    {
        string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_NGWORD);
        int ngWordCount = RsNGWordMgr.Get.GetNGWordList().Count;
        if (File.Exists(filePath))
        {
            AddConsole("NGWord file is Exist. Count : " + ngWordCount);
        }
        else
        {
            AddConsole("NGWord file is null. Count : " + ngWordCount);
        }
    }

    public void Input_Cheat()
    {
    }

    public void RequestCheatCommand(string msg)
    {
    }

    /// <summary>
    /// AddConsole only appends to the list, so the list view learns the new line count only when
    /// this runs. It then sets the drag amount to (0, 1).
    /// </summary>
    public void UpdateScrollView()
    {
        if (m_ConsoleUIListView != null)
        {
            m_ConsoleUIListView.RealItemCount = m_ConsoleList.Count;
            m_ConsoleUIListView.SetDragAmount(0, 1f, false);
        }
    }

    public void AddConsole(string text)
    {
        m_ConsoleList.Add(text);
    }

    /// <summary>
    /// realIndex is the line's position in m_ConsoleList and listIndex is the slot's position. With
    /// three lines, realIndex 1 shows the second line, while realIndex 5 or -1 empties the slot.
    /// </summary>
    public void OnItemConsolelotIndexChanged(RsUIListViewItem item)
    {
        if (m_ConslotSlots == null)
        {
            return;
        }

        if (item.realIndex < 0 || m_ConsoleList.Count <= item.realIndex)
        {
            m_ConslotSlots[item.listIndex].EmptySlot();
        }
        else if (0 <= item.listIndex && item.listIndex < m_ConslotSlots.Length)
        {
            if (m_ConslotSlots[item.listIndex] != null)
            {
                if (item.realIndex < m_ConsoleList.Count)
                {
                    m_ConslotSlots[item.listIndex].SetConsoleSlot(m_ConsoleList[item.realIndex]);
                }
                else
                {
                    m_ConslotSlots[item.listIndex].EmptySlot();
                }
            }
        }
        else
        {
            m_ConslotSlots[item.listIndex].EmptySlot();
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
    }
}

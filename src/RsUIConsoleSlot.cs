/*
 * List item that shows one console text line, or empties its label.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIConsoleSlot : RsUIListViewItem
{
	public UILabel					m_ConsoleLabel;

	public void SetConsoleSlot(string text)
	{
		RsUtil.SetLabelText(m_ConsoleLabel, text);
	}

	public void EmptySlot()
	{
		RsUtil.SetLabelText(m_ConsoleLabel, string.Empty);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Speech popup of a wandering NPC (Popup_NPC_Talk), placed over the NPC. TalkArrive shows what
/// the NPC says on arriving; TalkAsk shows its question with up to as many reply buttons as the
/// popup has. The NPC's AI polls GetReplyState and reads the chosen reply's next AI id.
/// </summary>
public class RsUIWindowNPCTalk : RsUIWindow
{
	public UILabel NameLabel;
	public UILabel TextLabel;

	public GameObject ReplyRoot;
	public List<GameObject> ReplyButtons = new List<GameObject>();
	public List<UILabel> ReplyLabels = new List<UILabel>();

	private bool m_IsReply = false;
	private int m_ReplyAIID = 0;
	private List<int> m_ReplyAIIDs = new List<int>();

	public void TalkArrive(string npcName, RsNPCAIData aiData, Vector3 position)
	{
		string arriveText = aiData.AIType == eRsNPCAItype.MoveToTarget && string.IsNullOrEmpty(aiData.ToTarget_ArriveText) == false ? aiData.ToTarget_ArriveText : aiData.Move_ArriveText;
		SetTalk(npcName, arriveText, null, null, position);
	}

	/// <summary>
	/// A plain line of the NPC (the tutorial's NPC bubbles), without replies.
	/// </summary>
	public void TalkArrive(string npcName, string message, Vector3 position)
	{
		SetTalk(npcName, message, null, null, position);
	}

	public void TalkAsk(string npcName, RsNPCAIData aiData, Vector3 position)
	{
		SetTalk(npcName, aiData.Talk_AskText, aiData.Talk_ReplyTextList, aiData.Talk_Reply_AI_Id_List, position);
	}

	private void SetTalk(string npcName, string text, List<string> replyTexts, List<int> replyAIIDs, Vector3 position)
	{
		m_IsReply = false;
		m_ReplyAIID = 0;
		m_ReplyAIIDs.Clear();
		if (replyAIIDs != null)
			m_ReplyAIIDs.AddRange(replyAIIDs);

		RsUtil.SetLabelText(NameLabel, npcName);
		RsUtil.SetLabelText(TextLabel, text);

		int replyCount = replyTexts != null ? replyTexts.Count : 0;
		if (ReplyRoot != null)
			ReplyRoot.SetActive(replyCount > 0);

		for (int i = 0; i < ReplyButtons.Count; i++)
		{
			bool show = i < replyCount;
			if (ReplyButtons[i] != null)
				ReplyButtons[i].SetActive(show);
			if (show && i < ReplyLabels.Count)
				RsUtil.SetLabelText(ReplyLabels[i], replyTexts[i]);
		}

		SetPosition(position);
		ShowWindow();
	}

	public void SetPosition(Vector3 position)
	{
		MyTransform.position = position;
	}

	public void Close()
	{
		CloseWindow();
	}

	public bool GetReplyState()
	{
		return m_IsReply;
	}

	public void SetReplyState(bool isReply)
	{
		m_IsReply = isReply;
	}

	public int GetReplyAIID()
	{
		return m_ReplyAIID;
	}

	private void OnReply(int index)
	{
		if (index < 0 || index >= m_ReplyAIIDs.Count)
			return;

		m_ReplyAIID = m_ReplyAIIDs[index];
		m_IsReply = true;
		CloseWindow();
	}

	public void OnButton_Reply0() { OnReply(0); }
	public void OnButton_Reply1() { OnReply(1); }
	public void OnButton_Reply2() { OnReply(2); }
}

/*
 * Shows the lock information popup for a guide book NPC. It displays a locked background sprite, a
 * title and a scrollable list of names for the quests or items tied to the lock, chosen by
 * getType. The list is rebuilt from scratch on each call and scrolled back to the start. The main
 * window's IsClickSlot flag is cleared one second after the popup appears.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 길잡이 장부.
/// </summary>
public class RsUIWindowGuideBookLockInfo : RsUIWindow
{
	public UISprite Sprite_Lock_NPC;
	public UILabel Label_title;
	public RsUILayoutScrollView NPCScrollView;

	private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		Invoke("ResetIsClickSlot", 1f);
	}

	void ResetIsClickSlot()
    {
		RsUIMode.WindowGuideBookMain.IsClickSlot = false;
	}

	public void SetData(string SpiteId, List<int> values, string title, GuideBookNPCGetType getType)
	{
		if (!IsShowWindow)
			ShowWindow();

		// 배경 이미지.
		RsUtil.SetSpriteName(Sprite_Lock_NPC, string.Format("{0}_lock", SpiteId));

		// 타이틀.
		RsUtil.SetLabelText(Label_title, title);

		// 리스트 출력 처리.
		ItemDatas.Clear();
		// Only QUEST and ITEM add slots, so any other getType shows an empty list.
		switch (getType)
		{
			case GuideBookNPCGetType.QUEST:
                {
					for (int i = 0; i < values.Count; i++)
					{
						var questData = DBC_QuestInfoTable.GetData(values[i], true);

						RsUILayoutGuideBookLockSlot.ItemSlotData slotData = new RsUILayoutGuideBookLockSlot.ItemSlotData(questData.QuestTitle);

						ItemDatas.Add(slotData);
					}

					break;
				}
			case GuideBookNPCGetType.ITEM:
                {
					for (int i = 0; i < values.Count; i++)
					{
						var itemData = DBC_ItemData.GetData(values[i], true);

						RsUILayoutGuideBookLockSlot.ItemSlotData slotData = new RsUILayoutGuideBookLockSlot.ItemSlotData(itemData.Name);

						ItemDatas.Add(slotData);
					}

					break;
				}
		}

		// 자동 세팅으로 설정
		NPCScrollView.AutoSettingLayout(
			 isSaveScroll: false,
			 dataTotalCount: ItemDatas.Count,
			 itemDatas: ItemDatas
		 );

		// Returns the list to its start, since the layout was built without keeping the scroll
		// position.
		NPCScrollView.SetShowPosition(Vector2.zero);

		EventExecuteUpdateInfo();
	}

	/// <summary>
	/// Clears the NPC list's layout, passing withDrawItem through; nothing happens if the scroll
	/// view is not assigned.
	/// </summary>
	public override void ClearLayoutScrollView(bool withDrawItem)
	{
		if (NPCScrollView != null)
			NPCScrollView.ClearLayout(withDrawItem);
	}
}

/*
 * Shows a color-list entry's custom colors by enabling the group layout that matches their count
 * and painting each color onto its sprite list. SetCustomColor hides the whole object and forgets
 * the data when the data is null or has no colors. The tooltip button then does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenteDex.GameData;

public class RsUICustomColorInfo : MonoBehaviour
{
	public UIWidget Group2;
	public UIWidget Group3;
	public UIWidget Group4;
	public UIWidget Group5;

	public List<UISprite> ApplyColorAList = new List<UISprite>();
	public List<UISprite> ApplyColorBList = new List<UISprite>();
	public List<UISprite> ApplyColorCList = new List<UISprite>();
	public List<UISprite> ApplyColorDList = new List<UISprite>();
	public List<UISprite> ApplyColorEList = new List<UISprite>();

	private DBC_ColorListData m_ColorListData;

	public void SetCustomColor(DBC_ColorListData dbcColorListData)
	{
		var isShow = dbcColorListData != null && dbcColorListData.CustomColorsCnt > 0;

		if (isShow)
		{
			SetActive(true);
			Set(dbcColorListData);
		}
		else
		{
			m_ColorListData = null;
			SetActive(false);
		}
	}

	public void OnButton_ColorTooltip()
	{
		if (m_ColorListData != null)
		{
			// The popup is placed at this object's world position for the stored ColorId.
			RsUIMode.WindowColorInfo.SetPopupColorInfo(transform.position, this.m_ColorListData.ColorId);
		}
	}

	private void Set(DBC_ColorListData dbcColorListData)
	{
		m_ColorListData = dbcColorListData;

		// Only the group matching the count is active; a count of 1 or above 5 activates none.
		RsUtil.SetActive(Group2, dbcColorListData.CustomColorsCnt == 2);
		RsUtil.SetActive(Group3, dbcColorListData.CustomColorsCnt == 3);
		RsUtil.SetActive(Group4, dbcColorListData.CustomColorsCnt == 4);
		RsUtil.SetActive(Group5, dbcColorListData.CustomColorsCnt == 5);
		
		List<UISprite> applyColors = new List<UISprite>();
		// For indices of 5 or more, the switch leaves applyColors as it was, so the last chosen
		// list is painted again.
		for (int i = 0; i < dbcColorListData.CustomColorsCnt; i++)
		{
			var targetColor = UnityEngine.Color.white;

			// When no color is resolved for an index, that list's sprites keep their current
			// color.
			if (RsUtil.SetCustomColorByIdx(dbcColorListData, i, ref targetColor))
			{
				switch (i)
				{
					case 0: applyColors = ApplyColorAList; break;
					case 1: applyColors = ApplyColorBList; break;
					case 2: applyColors = ApplyColorCList; break;
					case 3: applyColors = ApplyColorDList; break;
					case 4: applyColors = ApplyColorEList; break;
				}

				for (int j = 0; j < applyColors.Count; j++)
				{
					var applyColor = applyColors[j];

					RsUtil.SetWidgetColor(applyColor, targetColor);
				}
			}
		}
	}

	private void SetActive(bool IsActive)
	{
		RsUtil.SetActive(gameObject, IsActive);
	}
}

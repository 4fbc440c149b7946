/*
 * A numbered custom color preset holding one layer-color entry per color kind, found or added by
 * kind.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZenteDex;
using ZenteDex.GameData;

[Serializable]
public class RsCustomIndexColor
{
	public static int LastKeyIndex = 0;
	[NonSerialized]
	public int KeyIndex;
	[NonSerialized]
	public int EditorIndex;
	public int CustomIndex;
	public string ColorName = string.Empty;
	public List<RsCustomColor> ColorList = new List<RsCustomColor>();

	public RsCustomIndexColor()
	{
		// Each instance takes the next value of a shared counter; CustomIndex is still 0 here, so
		// EditorIndex starts at 0 unless set later.
		KeyIndex = LastKeyIndex ++;
		EditorIndex = CustomIndex;
	}

	public RsCustomColor GetCustomColor(Type_ColorKindType kind)
	{
		for(int i = 0; i < ColorList.Count; i++)
		{
			RsCustomColor customColor = ColorList[i];
			if(customColor.kind == kind)
				return customColor;
		}
		return null;
	}

	public bool MakeCustomColor(Type_ColorKindType kind)
	{
		RsCustomColor customColor = GetCustomColor(kind);
		if(customColor != null)
			return false;
		customColor = new RsCustomColor();
		customColor.kind = kind;
		ColorList.Add(customColor);
		return true;
	}
}

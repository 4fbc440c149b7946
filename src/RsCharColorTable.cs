/*
 * Holds character color palettes and custom color presets in serialized lists for editing,
 * mirrored into dictionaries for lookup. ListToDic builds the dictionaries on Awake, and a lookup
 * rebuilds them when a list and its dictionary differ in count. Code that adds to the dictionaries
 * marks the table dirty, and DicToList copies them back into the lists. GetCalculateLayerColors
 * derives six layer colors from one picked color, and GetCustomLayerColors copies them from a
 * preset.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using System.Linq;
using System;

public class RsCharColorTable : MonoBehaviour
{
	public enum eApplyKind
	{
		Default,
		Custom
	}

	public List<RsCharColorSet> ColorSetList = new List<RsCharColorSet>();
	public List<RsCustomIndexColor> CustomIndexColorList = new List<RsCustomIndexColor>();

	[NonSerialized]
	public Dictionary<int, RsCustomIndexColor> CustomIndexColorDic = new Dictionary<int, RsCustomIndexColor>();

	/// <summary>
	/// Fully transparent black.
	/// </summary>
	public static Color DefaultInvisibleColor = new Color(0f, 0f, 0f, 0f);

	Dictionary<Type_ColorKindType, RsCharColorSet> ColorSetDic = new Dictionary<Type_ColorKindType, RsCharColorSet>();

	/// <summary>
	/// Set when a dictionary holds a change the lists lack; DicToList clears it.
	/// </summary>
	public bool isDirty
	{
		get;
		set;
	}

    /// <summary>
    /// Requests one sort by CustomIndex on the next DicToList that copies back.
    /// </summary>
    public bool isSortCustomIndex
    {
        get;
        set;
    }

	public void ListToDic()
	{
		ColorSetDic.Clear();

		for(int i=0; i<ColorSetList.Count; ++i)
		{
			RsCharColorSet temp = ColorSetList[i];
			// When two sets share a kind, the first in the list wins.
			if(!ColorSetDic.ContainsKey(temp.ColorKind))
				ColorSetDic.Add(temp.ColorKind, temp);
		}

		CustomIndexColorDic.Clear();
		for(int i=0; i<CustomIndexColorList.Count; ++i)
		{
			RsCustomIndexColor customIndexColor = CustomIndexColorList[i];
			// Presets with the same CustomIndex overwrite each other, so the last one in the list
			// wins.
			CustomIndexColorDic[customIndexColor.CustomIndex] = customIndexColor;
		}
	}
	public bool DicToList()
	{
		if(isDirty)
		{
			ColorSetList = ColorSetDic.Values.ToList();
			CustomIndexColorList = CustomIndexColorDic.Values.ToList();
			if (isSortCustomIndex)
            {
                CustomIndexColorList.Sort((left, right) => { return left.CustomIndex.CompareTo(right.CustomIndex); });
                isSortCustomIndex = false;
            }
			isDirty = false;
			return true;
		}
		return false;
	}

	public RsCharColorSet GetColorSet(Type_ColorKindType colorKind, bool bMake = false)
	{
		// A count mismatch rebuilds the dictionary from the list, so a set added here must reach
		// the list through DicToList before the next lookup or it is dropped.
		if(ColorSetList.Count != ColorSetDic.Count)
		{
			ListToDic();//insp
		}

		RsCharColorSet result = null;
		// With bMake false a missing kind returns null; with bMake true a fresh empty set is
		// created and the table is marked dirty.
		if(!ColorSetDic.TryGetValue(colorKind, out result) && bMake)
		{
			result = new RsCharColorSet();
			result.ColorKind = colorKind;
			ColorSetDic.Add(colorKind, result);
			isDirty = true;
		}
		
		return result;
	}

	public RsCharColorSet FindColorSetAtList(Type_ColorKindType colorKind)
	{
		for(int i=0; i<ColorSetList.Count; ++i)
		{
			RsCharColorSet colorset = ColorSetList[i];
			if(colorset.ColorKind == colorKind)
			{
				return colorset;
			}
		}
		return null;
	}

	public RsCustomIndexColor GetCustomIndexColor(int customIndex)
	{
		RsCustomIndexColor result;
		if(CustomIndexColorDic.TryGetValue(customIndex, out result))
		{
			return result;
		}

		return null;
	}

	public bool MakeCustomIndexColor(int customIndex)
	{
		RsCustomIndexColor result;
		if(CustomIndexColorDic.TryGetValue(customIndex, out result))
			return false;
		result = new RsCustomIndexColor();
		result.CustomIndex = customIndex;
		result.EditorIndex = customIndex;

		// The new preset gets one entry per Type_ColorKindType value, each with six zeroed colors.
		Type_ColorKindType[] colorKindTypeList = Enum.GetValues(typeof(Type_ColorKindType)) as Type_ColorKindType[];
		for(int i=0; i<colorKindTypeList.Length; i++)
		{
			RsCustomColor customColor = new RsCustomColor();
			customColor.kind = colorKindTypeList[i];
			customColor.layerColors = new Color[6];
			result.ColorList.Add(customColor);
		}

		CustomIndexColorDic[customIndex] = result;
		return true;
	}

	public bool GetCompareColor(Type_ColorKindType colorKind, int colorIndex, ref Color compareColor)
	{
		if(ColorSetList.Count != ColorSetDic.Count)
		{
			ListToDic();//insp
		}

		RsCharColorSet colorset = null;
		if(ColorSetDic.TryGetValue(colorKind, out colorset))
		{
			if(0 <= colorIndex && colorIndex < colorset.ColorList.Count)
			{
				// Returns the reference layer color of entry colorIndex, the same layer used for
				// nearest-color matching.
				compareColor = colorset.ColorList[colorIndex].layerColors[(int)colorset.CalculateLayerKind];
				return true;
			}
		}
		return false;
	}
	
	public void GetCalculateLayerColors(Type_ColorKindType colorKind, Color selectColor, ref Color[] resultLayerColors)
	{
		// Needs a six-element array; otherwise, or when the kind is missing or has no entries, the
		// array is left as it was.
		if(resultLayerColors == null || resultLayerColors.Length != 6)
			return;

		if(ColorSetList.Count != ColorSetDic.Count)
		{
			ListToDic();//insp
		}

		RsCharColorSet colorset = null;
		if(ColorSetDic.TryGetValue(colorKind, out colorset))
		{
			// Picks the entry whose reference layer color is closest to selectColor by RGB
			// distance, ignoring alpha; on a tie the earlier entry stays.
			Vector3 targetColorVec = new Vector4();
			Vector3 selectColorVec = new Vector4(selectColor.r, selectColor.g, selectColor.b);
			float colorDist = float.MaxValue;
			RsCharColor characterColor = null;
			Color compareColor = new Color();
			for(int i=0; i<colorset.ColorList.Count; ++i)
			{
				RsCharColor tempCharColor = colorset.ColorList[i];
				Color tempColor = tempCharColor.layerColors[(int)colorset.CalculateLayerKind];
				targetColorVec.x = tempColor.r;
				targetColorVec.y = tempColor.g;
				targetColorVec.z = tempColor.b;
				float tempDist = Vector3.Distance(targetColorVec, selectColorVec);
				if(colorDist > tempDist)
				{
					colorDist = tempDist;
					characterColor = tempCharColor;
					compareColor = tempColor;
				}
			}

			if(characterColor != null)
			{
				// Each channel ratio scales all six layers of the entry: with reference red 0.5
				// and picked red 0.6 the ratio is 1.2, so a layer red of 0.9 becomes 1.08 and
				// clamps to 1. A zero reference channel gives ratio 0 and zeroes that channel.
				float colorRatioR = (compareColor.r > 0f) ? (selectColor.r / compareColor.r) : 0f;
				float colorRatioG = (compareColor.g > 0f) ? (selectColor.g / compareColor.g) : 0f;
				float colorRatioB = (compareColor.b > 0f) ? (selectColor.b / compareColor.b) : 0f;
				float colorRatioA = (compareColor.a > 0f) ? (selectColor.a / compareColor.a ): 0f;
				for(var i=0; i<resultLayerColors.Length; i++)
				{
					Color tempColor = characterColor.layerColors[i];
					resultLayerColors[i].r = Mathf.Clamp01(tempColor.r * colorRatioR);
					resultLayerColors[i].g = Mathf.Clamp01(tempColor.g * colorRatioG);
					resultLayerColors[i].b = Mathf.Clamp01(tempColor.b * colorRatioB);
					resultLayerColors[i].a = Mathf.Clamp01(tempColor.a * colorRatioA);
				}
			}
		}
	}

	public bool GetCustomLayerColors(Type_ColorKindType colorKind, int customIndex, ref Color[] resultLayerColors)
	{
		if(resultLayerColors == null || resultLayerColors.Length != 6)
			return false;

		if(CustomIndexColorList.Count != CustomIndexColorDic.Count)
		{
			ListToDic();//insp
		}

		RsCustomIndexColor customIndexColor;
		if(CustomIndexColorDic.TryGetValue(customIndex, out customIndexColor))
		{
			RsCustomColor customColor = customIndexColor.ColorList.Find((RsCustomColor d) => { return d.kind == colorKind; });
			if (customColor != null)
			{
				// Slots past the preset's own color count keep their previous values.
				for (int i = 0; i < resultLayerColors.Length; i++)
				{
					if (i < customColor.layerColors.Length)
						resultLayerColors[i] = customColor.layerColors[i];
				}
				return true;
			}
		}
		return false;
	}

	void Awake()
	{
		ListToDic();
	}
}

using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// The dye chosen for one dyeable part of a skeleton: which colour table kind it takes, the colour
/// picked (a preset colour to compare against, or a custom set), and the per-layer colours worked
/// out from it.
/// </summary>
[System.Serializable]
public class RsSkeletonDyeingInfo
{
	public SkeletonRenderer.eDyeingPartKind DyeingPartType = SkeletonRenderer.eDyeingPartKind.Max;
	public Type_ColorKindType ColorKind;
	public Color CompareColor = Color.white;
	public RsCharColorTable.eApplyKind ApplyKind;
	public int SelectCustomIndex;
	public Color[] CalculateLayerColors;

	/// <summary>
	/// Makes sure the layer colour array holds the six layers the colour table fills, and tells
	/// whether this part is dyed at all (a part kind below Max).
	/// </summary>
	public bool CheckCalculateLayerColors()
	{
		if ( CalculateLayerColors == null || CalculateLayerColors.Length != 6 )
		{
			CalculateLayerColors = new Color[6];
		}
		return DyeingPartType != SkeletonRenderer.eDyeingPartKind.Max;
	}
}

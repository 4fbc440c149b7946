using UnityEngine;

/// <summary>
/// Where one extra layer of a character part sits in its texture: the UV rectangle and whether
/// the region is stored rotated.
/// </summary>
[System.Serializable]
public class RsCharLayerSpriteData
{
	public int layerIndex;
	public float RegionU;
	public float RegionV;
	public float RegionU2;
	public float RegionV2;
	public bool RegionRotate;

	public RsCharLayerSpriteData MakeClone()
	{
		return (RsCharLayerSpriteData)MemberwiseClone();
	}
}

using UnityEngine;

/// <summary>
/// The UVs one extra layer of a character part draws with: eight floats, one pair per corner in
/// the order left-bottom, left-top, right-top, right-bottom.
/// </summary>
[System.Serializable]
public class RsCharLayerRenderData
{
	public int layerIndex;
	public float[] uvs = new float[8];

	public RsCharLayerRenderData MakeClone()
	{
		RsCharLayerRenderData copy = new RsCharLayerRenderData();
		copy.layerIndex = layerIndex;
		copy.uvs = uvs != null ? (float[])uvs.Clone() : null;
		return copy;
	}
}

/*
 * Holds one serializable set of NGUI draw-rect settings: a kind named by KindName, min and max
 * corner positions, x and y ratios, an offset ratio and a size multiplier. CopyValue and Equals
 * cover only the two corners and the two ratios; KindName, OffsetRatio and SizeMultiply are
 * neither copied nor compared.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RsNGUIDrawRectInfo
{
	public string KindName;
	private bool  initKind = false;
	private eNGUIRectKind mKindValue;
    /// <summary>
    /// Resolved from KindName on first read and cached, so later changes to KindName are not seen.
    /// </summary>
    public eNGUIRectKind KindValue
    {
        get
        {
			if(false == initKind){
				mKindValue = RsEnum.eNGUIRectKind_GetValue(KindName);
				initKind = true;
			}
			return mKindValue;
        }
    }

	public Vector3 minPos    = new Vector3();
	public Vector3 maxPos    = new Vector3();
	public float   xRatio    = 1;
	public float   yRatio    = 1;

	public Vector2 OffsetRatio = new Vector2(0,0);
	public float   SizeMultiply = 1;

	public void CopyValue( RsNGUIDrawRectInfo other )
	{
		minPos.x   = other.minPos.x;
		minPos.y   = other.minPos.y;
		minPos.z   = other.minPos.z;
		
		maxPos.x   = other.maxPos.x;
		maxPos.y   = other.maxPos.y;
		maxPos.z   = other.maxPos.z;

		xRatio   = other.xRatio;
		yRatio   = other.yRatio;
	}
	
	/// <summary>
	/// Compares exact float values, so positions that differ only by rounding count as different.
	/// </summary>
	public bool Equals(RsNGUIDrawRectInfo other)
	{
		if(minPos.x != other.minPos.x)
			return false;
		if(minPos.y != other.minPos.y)
			return false;
		if(minPos.z != other.minPos.z)
			return false;
		
		if(maxPos.x != other.maxPos.x)
			return false;
		if(maxPos.y != other.maxPos.y)
			return false;
		if(maxPos.z != other.maxPos.z)
			return false;
		
		if(xRatio != other.xRatio)
			return false;
		if(yRatio != other.yRatio)
			return false;

		return true;
	}
}

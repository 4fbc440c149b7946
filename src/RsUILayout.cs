/*
 * Defines a serializable list of Vector2 sizes, and a layout rect that reserves a fixed, centered
 * empty area of the given size.
 */
using System.Collections.Generic;


[System.Serializable]
public class RsUILayoutScrolLViewResizeList
{
    public List<UnityEngine.Vector2> SizeList = new List<UnityEngine.Vector2>();
}


public class RsUILayoutSpace : RsUILayoutRect
{
    public RsUILayoutSpace(RsUILayout layout, int sizeX, int sizeY)
        : base(layout, eRsLayoutAlign.Center)
    {
        mRealRect.width = sizeX;
        mRealRect.height = sizeY;

        mViewRect.width = sizeX;
        mViewRect.height = sizeY;
    }

    /// <summary>
    /// Left empty, so the real and view sizes set in the constructor are never recomputed here.
    /// </summary>
    public override void CalculateRelativeRect()
    {

    }
}

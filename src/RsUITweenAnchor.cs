/*
 * Animates the four anchor offsets of an NGUI widget by lerping a Vector4 from "from" to "to" as a
 * UITweener. The vector's x, y, z and w map to the left, right, top and bottom anchors. They are
 * read and written either as absolute pixel offsets or as relative values, depending on posType.
 * Begin starts a tween from the current anchors, and Set applies a value at once without tweening.
 */
using UnityEngine;

/// <summary>
/// Tween's anchor.
/// </summary>

public class RsUITweenAnchor : UITweener
{
	public enum ePosType
    {
		absolute,
		relative
	}

	UIWidget		mWidget;
    Vector4 currentValue;
    public ePosType posType = ePosType.absolute;

	public Vector4	from = Vector4.one * 0f;
	public Vector4	to = Vector4.one * 0f;

	/// <summary>
	/// The widget lookup runs once. If no widget is found it stays null, so reads return zero and
	/// writes are ignored from then on.
	/// </summary>
	bool mCached = false;

	void Cache ()
	{
		mCached = true;
		// The widget is looked for on this object first, then in its children.
		mWidget = GetComponent<UIWidget>();

		if (mWidget == null)
		{
			mWidget = GetComponentInChildren<UIWidget>();
		}
	}

	public Vector4 value
    {
		get
		{
			if (!mCached) Cache();
			
			if (mWidget != null)
			{
                if(posType == ePosType.absolute)
                {
                    currentValue.x = mWidget.leftAnchor.absolute;
                    currentValue.y = mWidget.rightAnchor.absolute;
                    currentValue.z = mWidget.topAnchor.absolute;
                    currentValue.w = mWidget.bottomAnchor.absolute;
                }
                else
                {
                    currentValue.x = mWidget.leftAnchor.relative;
                    currentValue.y = mWidget.rightAnchor.relative;
                    currentValue.z = mWidget.topAnchor.relative;
                    currentValue.w = mWidget.bottomAnchor.relative;
                }

                return currentValue;
            }
			return Vector4.zero;
		}
		set
		{
			if (!mCached) Cache();

			if (mWidget != null)
			{
                if (posType == ePosType.absolute)
                {
                    // Absolute anchors are integers and are floored, so 10.7 becomes 10 and -0.5
                    // becomes -1.
                    mWidget.leftAnchor.absolute = Mathf.FloorToInt(value.x);
                    mWidget.rightAnchor.absolute = Mathf.FloorToInt(value.y);
                    mWidget.topAnchor.absolute = Mathf.FloorToInt(value.z);
                    mWidget.bottomAnchor.absolute = Mathf.FloorToInt(value.w);
                }
                else
                {
                    mWidget.leftAnchor.relative = value.x;
                    mWidget.rightAnchor.relative = value.y;
                    mWidget.topAnchor.relative = value.z;
                    mWidget.bottomAnchor.relative = value.w;
                }

                currentValue = value;
			}
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { value = Vector4.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public RsUITweenAnchor Begin (GameObject go, float duration, Vector4 goal, AnimationCurve curve = null, ePosType pType = ePosType.absolute)
    {
		RsUITweenAnchor comp = UITweener.Begin<RsUITweenAnchor>(go, duration);
        // posType is set before from is read, so the start value is taken in the same mode the
        // tween will write.
        comp.posType = pType;
        comp.from = comp.value;
		comp.to = goal;
        comp.animationCurve = curve;

        // For a zero or negative duration the goal is applied at once by sampling the end, and the
        // tweener is disabled.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        
        return comp;
	}

    /// <summary>
    /// Applies the goal only to an existing component and returns null when the object has none.
    /// </summary>
    static public RsUITweenAnchor Set(GameObject go, Vector4 goal, ePosType pType = ePosType.absolute)
    {
        RsUITweenAnchor item = go.GetComponent<RsUITweenAnchor>();
        if (item != null)
        {
            item.posType = pType;
            item.value = goal;
        }
        return item;
    }

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}

/*
 * Visibility binding that makes this object's widget the progress bar's foreground when it becomes
 * visible. Hiding leaves the foreground as it was, so among several such bindings on one bar, the
 * last one shown wins.
 */
using UnityEngine;

[System.Serializable]
public class RsNguiVisibilityProgressFGBinding : NguiVisibilityBinding
{
	public UIProgressBar ProgressBar;
	
	protected UIWidget MyWidget;
	
	public RsNguiVisibilityProgressFGBinding() {}
	
	public override void Awake()
	{
		base.Awake();
		
		MyWidget = GetComponent<UIWidget>();
		if (MyWidget == null)
		{
		}
	}
	
	protected override void ApplyNewValue(bool newValue)
	{
		base.ApplyNewValue(newValue);
		
		if (ProgressBar != null && MyWidget != null)
		{
			if (newValue == true)
			{
				ProgressBar.foregroundWidget = MyWidget;
			}
		}
	}
}

/*
 * Field balloon whose text change realigns its child widgets when an aligner is assigned.
 */
using UnityEngine;

public class RsUIDialogFieldBalloon : RsUIFieldBalloon
{
	public UILabel text;
	public RsUIChildWidgetAlign Align;
	
	public void SetText(string str)
	{
		RsUtil.SetLabelText(text, str);
		if (Align != null)
		{
			Align.ReAlign();
		}
	}
}

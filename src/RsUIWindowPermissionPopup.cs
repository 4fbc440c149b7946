/*
 * Popup whose OK button only closes the window.
 */
using UnityEngine;

public class RsUIWindowPermissionPopup : RsUIWindow 
{
	public void OnButton_Ok()
	{
		RsUIWindow.CloseWindow (this);
	}
}

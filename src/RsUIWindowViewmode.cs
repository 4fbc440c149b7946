/*
 * Window that mirrors and reapplies the field's view mode, held as a static instance set in
 * OnAwakeUI, so Get stays null until the window has woken. After each show animation it switches
 * its sub-state to match ObjectManager's current mode, and SetViewMode reapplies that mode on the
 * object manager.
 */
using System;
using System.Runtime.CompilerServices;

public class RsUIWindowViewmode : RsUIWindow
{
	private static RsUIWindowViewmode instance;
	public RsUISubState SubState;
	public static RsUIWindowViewmode Get
	{
		get
		{
			return RsUIWindowViewmode.instance;
		}
	}
	/// <summary>
	/// Switches only when the sub-state's last name differs from the enum's name, so requesting the
	/// current state again does nothing.
	/// </summary>
	public void SetSubsState(eRsUISubState state)
	{
		if (this.SubState != null && this.SubState.LastSubStateName != state.ToString())
		{
			this.SubState.SetState(state, false);
		}
	}
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		RsUIWindowViewmode.instance = this;
	}
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}
	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		this.CheckCurrentViewMode();
	}
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
	}
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
	}
	/// <summary>
	/// NORMAL, FLAT and CARPET map to their sub-states; other modes leave the sub-state unchanged,
	/// and any exception is ignored.
	/// </summary>
	private void CheckCurrentViewMode()
	{
		try
		{
			if (ObjectManager.instance == null || this.SubState == null)
			{
				return;
			}
			switch (ObjectManager.instance.CurrentViewMode)
			{
			case ViewModeType.NORMAL:
				this.SubState.SetState(eRsUISubState.NormalMode, false);
				break;
			case ViewModeType.FLAT:
				this.SubState.SetState(eRsUISubState.FlatMode, false);
				break;
			case ViewModeType.CARPET:
				this.SubState.SetState(eRsUISubState.CarpetMode, false);
				break;
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// Calls the ObjectManager setter that matches its current mode, so the mode itself stays the
	/// same; does nothing without an instance.
	/// </summary>
	public void SetViewMode()
	{
		if (ObjectManager.instance != null)
		{
			if (ObjectManager.instance.CurrentViewMode == ViewModeType.NORMAL)
			{
				ObjectManager.instance.SetViewMode_Normal();
			}
			else if (ObjectManager.instance.CurrentViewMode == ViewModeType.CARPET)
			{
				ObjectManager.instance.SetViewMode_Carpet();
			}
			else if (ObjectManager.instance.CurrentViewMode == ViewModeType.FLAT)
			{
				ObjectManager.instance.SetViewMode_Flat();
			}
		}
	}
}

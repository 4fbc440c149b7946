/*
 * Field balloon that forwards a requested sub-state to its sub-state component, when one is
 * assigned.
 */
using UnityEngine;

public class RsUIUILinkBalloon : RsUIFieldBalloon
{
	public RsUISubState SubState;
	
	public RsUIUILinkBalloon()
	{
	}
	
	public void SetState(eRsUISubState state)
	{
		if (SubState != null)
		{
			SubState.SetState(state);
		}
	}
}

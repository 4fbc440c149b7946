/*
 * Shows a tooltip describing an open condition at a world position, anchored on one of four roots.
 * SetOpenCondition takes the root from an explicit position, or from where the point falls across
 * the base panel. It moves that root to the point and hides the others, then fills the context
 * from the tooltip data row and shows the window. OnAwakeUI must fill the root list before
 * positioning works.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex;
using ZenteDex.GameData;

[ContextLink(typeof(CDUIOpenConditionRoot))]
public class RsUIWindowOpenCondition : RsUIWindow
{
	public RsUIOpenConditionRoot				Center;
	public RsUIOpenConditionRoot				Left;
	public RsUIOpenConditionRoot				Right;
	public RsUIOpenConditionRoot				RightSide;

	private List<RsUIOpenConditionRoot>			OpenConditionRoots = new List<RsUIOpenConditionRoot>();
	
	protected Vector3	mUIWorldPos = new Vector3();

	/// <summary>
	/// None means the root is chosen from the position; RightSide can only be chosen explicitly.
	/// </summary>
	public enum OpenConditionPosition
	{
		None = 0,

		Center = 1,
		Left = 2,
		Right = 3,

		RightSide = 4,
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		OpenConditionRoots.Clear();
		OpenConditionRoots.Add(Center);
		OpenConditionRoots.Add(Left);
		OpenConditionRoots.Add(Right);
		OpenConditionRoots.Add(RightSide);
	}

	public void SetOpenCondition(Vector3 uiWorldPos, CDUIOpenConditionRoot openConditionContext, Ref_OpenTooltipType OpenTooltipType = Ref_OpenTooltipType.OPENCONDITION, OpenConditionPosition ePos = OpenConditionPosition.None)
	{
		this.gameObject.SetActive(true);
		OnTweenPlayShowAction();
		
		mUIWorldPos = uiWorldPos;

		if (basePanel != null)
		{
			float width = basePanel.AreaMax.x - basePanel.AreaMin.x;

			Vector3 local = basePanel.transform.worldToLocalMatrix.MultiplyPoint3x4(uiWorldPos);
			// Fraction across the panel. With AreaMin.x -500, AreaMax.x 500 and local.x 200, per
			// is 0.7, which selects Right. Below 0.33 selects Left and below 0.66 selects Center;
			// if Left or Center is null, the next choice applies.
			float per = (local.x - basePanel.AreaMin.x) / width;

			RsUIOpenConditionRoot target = null;

			if (ePos != OpenConditionPosition.None)
			{
				target = GetOpenConditionRootByType(ePos);
			}
			else
			{
				if (per < 0.33f && Left != null)
				{
					target = Left;
				}
				else if (per < 0.66f && Center != null)
				{
					target = Center;
				}
				else
				{
					target = Right;
				}
			}

			// If target is null, every root is hidden.
			for (int i = 0; i < OpenConditionRoots.Count; i++)
			{
				if (target == OpenConditionRoots[i])
				{
					OpenConditionRoots[i].transform.position = mUIWorldPos;
					OpenConditionRoots[i].gameObject.SetActive(true);
				}
				else
				{
					OpenConditionRoots[i].gameObject.SetActive(false);
				}
			}
		}

		// When the row is missing, the method returns after activation and positioning, without
		// setting the context or calling ShowWindow.
		DBC_OpenTooltipType openTooltipType = DBC_OpenTooltipType.GetData((int)OpenTooltipType);

		if (openTooltipType == null)
		{
			return;
		}

		openConditionContext.OpenDesc = openTooltipType.Desc;
		openConditionContext.AtlasType = openTooltipType.AtlasType;
		openConditionContext.IconName = openTooltipType.MediumIcon;

		SetContext(openConditionContext);
		OnTweenPlayHideAction();
		ShowWindow(this);
	}

	private RsUIOpenConditionRoot GetOpenConditionRootByType(OpenConditionPosition ePos)
	{
		switch(ePos)
		{
			case OpenConditionPosition.Center:
				return Center;
			case OpenConditionPosition.Right:
				return Right;
			case OpenConditionPosition.Left:
				return Left;
			case OpenConditionPosition.RightSide:
				return RightSide;
			default:
				return null;
		}
	}
}

/*
 * Adds gather tool notices to the base drag behaviour: after each base start, move and end step,
 * the gather tool window is told about it.
 */
using UnityEngine;

/// <summary>
/// 수확 도구 끌기 - 끄는 동안 RsUIWindowMenuGatherTool 에 시작/이동/끝을 알린다
/// </summary>
public class RsUIFarmGatherDragDropItem : RsUIDragDropItem
{
	private RsUIWindowMenuGatherTool GatherTool
	{
		get
		{
			// The tool is looked up in the parents first, then taken from RsUIMode; when neither
			// is found, the notice is skipped.
			RsUIWindowMenuGatherTool tool = RsUtil.FindInParents<RsUIWindowMenuGatherTool>(gameObject);
			return tool != null ? tool : RsUIMode.WindowMenuGatherTool;
		}
	}

	protected override void StartDragging()
	{
		base.StartDragging();
		RsUIWindowMenuGatherTool tool = GatherTool;
		if (tool != null)
			tool.OnMenuIconDragStart(this);
	}

	protected override void OnDragMove(Vector2 delta)
	{
		base.OnDragMove(delta);
		RsUIWindowMenuGatherTool tool = GatherTool;
		if (tool != null)
			tool.OnMenuIconDragMove(delta);
	}

	protected override void EndDragging(GameObject surface)
	{
		// The base end runs first, so the draw item hears the release before the tool does.
		base.EndDragging(surface);
		RsUIWindowMenuGatherTool tool = GatherTool;
		if (tool != null)
			tool.OnMenuIconDragEnd();
	}
}

/*
 * Shows tutorial text beside an NPC and places the window. After showing, the window binds to the
 * shared tutorial context. SetNPCObject spawns the given NPC clipped to NPC_Rect, and SetOffsetY
 * moves the window vertically.
 */
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDTutorial))]
public class RsUIWindowTutorialComment : RsUIWindow
{
    public RsObjectHandler NPC_Handler;

    public UIRect NPC_Rect;

    public UILabel Label_Comment;

    // Y offset.
    public float offset_Y = 0;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SetContext(CDTutorial.Get);
	}
	 
	// NPC 표시.
	public void SetNPCObject(int npcId)
	{
		if (NPC_Handler != null)
		{
			NPC_Handler.ClippingRectSecond = NPC_Rect;
		}

		NPC_Handler.DisplayType = RsObjectHandler.eDisplay.Npc;
		NPC_Handler.DisplayNpcID	= npcId;
		NPC_Handler.SpawnObject();
	}

    // 창 Y offset 설정.
    public void SetOffsetY(float y)
    {
        offset_Y = y;
        var pos = transform.localPosition;
        pos.y = offset_Y;
        // Depth is set to 500, and x keeps its current value.
        pos.z = 500f;

        transform.localPosition = pos;
    }

	public void Close()
	{
		CloseWindow();
	}
}

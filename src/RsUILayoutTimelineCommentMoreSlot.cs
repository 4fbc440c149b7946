/*
 * End-of-list slot for timeline comments: a click, once the slot holds draw data, asks the
 * timeline post window for the next comments.
 */
using UnityEngine;

public class RsUILayoutTimelineCommentMoreSlot : RsUILayoutDrawItem
{
    public RsUITweenAnimPlayer Loading = null;
    
    public RsUILayoutTimelineCommentMoreSlot()
    {

    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
            RsUIMode.WindowTimelinePost.GetNextComment();
    }

    public class CommentMoretSlotData : RsUILayoutItem.DrawData
    {
        public CommentMoretSlotData()
        {
        }
    }
}

/*
 * Keeps the emoji list and its background attached to the chat window's Emoji object, so the panel
 * moves with it. Anchors are set once at awake, and ResetLoc re-evaluates them on show and after
 * each chat resize.
 */
using UnityEngine;

public class RsUIWindowSquareChatEmoji : RsUIWindow
{
    public GameObject go = null;
    
    public UIWidget EmojiList = null;
    public UIWidget EmojiBg = null;


    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (EmojiList != null)
        {
            // Needs the chat list window to exist at this point; only the vertical edges follow
            // the Emoji object.
            EmojiList.topAnchor.target = RsUIMode.WindowSquareChatlist.Emoji.transform;
            EmojiList.bottomAnchor.target = RsUIMode.WindowSquareChatlist.Emoji.transform;
        }
        if (EmojiBg != null)
        {
            EmojiBg.topAnchor.target = RsUIMode.WindowSquareChatlist.Emoji.transform;
            EmojiBg.bottomAnchor.target = RsUIMode.WindowSquareChatlist.Emoji.transform;
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        ResetLoc();
    }

    public void ResetLoc()
    {
        if (EmojiList != null)
        {
            EmojiList.UpdateAnchors();
        }
        if (EmojiBg != null)
        {
            EmojiBg.UpdateAnchors();
        }
    }
}

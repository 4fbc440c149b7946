/*
 * Writes a comment on an article. Open stores the article id and shows the window, showing clears
 * the input, and the write button sends a request built from the typed text and the local user's
 * id, nickname and level.
 */
using UnityEngine;
using ZenteDex.Network;

public class RsUIWindowTimelineCommentWrite : RsUIWindow 
{
	public UIInput CommentInput;
	string articleId;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		// Typed length is capped by a server-supplied constant.
		CommentInput.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		CommentInput.value = string.Empty;
		CommentInput.label.text = string.Empty;
	}

	public void Open(string CommentArticleId)
	{
		articleId = CommentArticleId;

		ShowWindow();
	}

	public void OnClickCommentWrite()
	{
		WriteComment writeComment = new WriteComment();
		writeComment.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		writeComment.articleId = articleId;
		// Text is read from the input value.
		writeComment.content = CommentInput.value;
		writeComment.commenterLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		writeComment.commenterNickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		// No players are tagged in the comment.
		writeComment.tagPlayerIds = null;
		
		RsTask.Get.Request(RsRequest._Timeline_WriteComment(writeComment));
	}
}

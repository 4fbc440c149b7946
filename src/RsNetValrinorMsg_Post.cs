using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valrinor.SDK;

/// <summary>
/// The post box on the SDK's messages: the player's mail lives in two message boxes on the server,
/// the system box (rewards, counted against the post box's capacity) and the admin box (notices).
/// </summary>
public static class RsNetValrinorMsg_Post
{
    public const string SystemMessageBoxId = "system";
    public const string AdminMessageBoxId = "admin";

    /// <summary>How many messages one load asks for per box.</summary>
    public const int LoadCount = 100;

    static readonly string[] messageBoxIds = { SystemMessageBoxId, AdminMessageBoxId };

    /// <summary>
    /// Loads the read and unread messages of both boxes into the post box window; each box that
    /// arrives is added and then reported complete.
    /// </summary>
    public static void LoadMessages()
    {
        foreach (string messageBoxId in messageBoxIds)
        {
            string boxId = messageBoxId;
            NZMessage.LoadMessages(boxId, NZMessage.NZMessageState.Unread | NZMessage.NZMessageState.Read, NZMessage.PageKeyInit, LoadCount, result =>
            {
                if (!result.isSuccess || result.content == null)
                {
                    Debug.LogWarning("RsNetValrinorMsg_Post.LoadMessages failed : " + boxId + " " + result);
                    return;
                }

                RsUIWindowPostBox window = RsUIMode.WindowPostBox;
                if (window == null)
                {
                    return;
                }
                window.AddMessage(result.content.messages);
                window.LoadMessageComplate(boxId);
            });
        }
    }

    /// <summary>
    /// Asks how many system-box messages are unread and shows the new-post mark when there are any.
    /// </summary>
    public static void LoadUnreadMessage()
    {
        NZMessage.LoadUnreadMessageCount(SystemMessageBoxId, result =>
        {
            if (result.isSuccess)
            {
                RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(result.content > 0);
            }
        });
    }

    /// <summary>
    /// Deletes the messages on the server; the caller takes them out of the window.
    /// </summary>
    public static void PostDelete(List<NZMessage> messages)
    {
        if (messages == null || messages.Count == 0)
        {
            return;
        }
        NZMessage.DeleteMessages(messages, result =>
        {
            if (!result.isSuccess)
            {
                Debug.LogWarning("RsNetValrinorMsg_Post.PostDelete failed : " + result);
            }
        });
    }

    public static void PostDelete(NZMessage message)
    {
        if (message == null)
        {
            return;
        }
        PostDelete(new List<NZMessage> { message });
    }

    /// <summary>
    /// Marks the messages read on the server and waits for the answer.
    /// </summary>
    public static IEnumerator ReadMessages(List<NZMessage> messages)
    {
        if (messages == null || messages.Count == 0)
        {
            yield break;
        }
        bool answered = false;
        NZMessage.MarkAsReadMessages(messages, result =>
        {
            answered = true;
            if (!result.isSuccess)
            {
                Debug.LogWarning("RsNetValrinorMsg_Post.ReadMessages failed : " + result);
            }
        });
        while (!answered)
        {
            yield return null;
        }
    }
}

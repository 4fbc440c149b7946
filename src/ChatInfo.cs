/*
 * Plain data holder for one chat message and its sender.
 */
using System;

public class ChatInfo
{
    public Int64 messageId = 0;
    public string senderId;
    public string message;
    public string NickName;
    public string serverIp;
    public SendMessageType MsgType;
}

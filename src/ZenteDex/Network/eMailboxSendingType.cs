namespace ZenteDex.Network
{
    /// <summary>
    /// How a purchase's goods were sent to the mailbox, as the post push's mailboxSendingType
    /// number holds it: the two failures the game reports to the player (0 is a normal delivery).
    /// </summary>
    public enum eMailboxSendingType
    {
        MAILBOX_SENDING_FAIL_DEFAULT = 1,
        MAILBOX_SENDING_FAIL_RANDOM = 2,
    }
}

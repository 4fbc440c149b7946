/*
 * Holds one mailbox entry converted from a network post record. SetByDB copies the record's fields
 * into this object and, when the record carries an item, builds one inventory item for it.
 */
using System.Collections.Generic;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDPost : Context
    {
        public long Post_UniqueKey = 0;

        public string Post_SenderName = string.Empty;
        public string Post_Message = string.Empty;

        public ZenteDex.GameData.Ref_RewardType Post_ValueKind = ZenteDex.GameData.Ref_RewardType.ITEM;
        public int Post_Value = 0;
        public int Post_SubValue = 0;

        public int Post_DailyRewardDay = 0;

        //보상에 의한 id 값.
        public int MailboxID = 0;

        public ZenteDex.Network.ePostSenderKind Post_SenderKind;

        public string CreateDate;
        public ZenteDex.GameData.Ref_MailBox MailBoxType;

        public CDInventoryUniqItem UniqItem;
        public CDInventoryItem StackItem;

        public void SetByDB(ZenteDex.Network.RsDBPost dbPost)
        {
            ZenteDex.Network.RsNetFunction.CopyTo(this, dbPost);

            // A unique item takes precedence, and a stack item is built only when no unique item
            // is present; with neither, both fields stay as they were. Each item that is built has
            // IsEmpty set to false after copying.
            if (dbPost.m_UniqItem != null)
            {
                UniqItem = new CDInventoryUniqItem();
                ZenteDex.Network.RsNetFunction.CopyTo(UniqItem, dbPost.m_UniqItem);
                UniqItem.IsEmpty = false;
            }
            else if (dbPost.m_Stackitem != null)
            {
                StackItem = new CDInventoryItem();
                ZenteDex.Network.RsNetFunction.CopyTo(StackItem, dbPost.m_Stackitem);
                StackItem.IsEmpty = false;
            }
        }
    }
}

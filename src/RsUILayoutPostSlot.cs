/*
 * Draws one entry of the post box list and handles its clicks. An entry comes from either a CDPost
 * or an NZMessage, which OnSpawnedDrawItem takes from the owner's ItemSlotData and passes to the
 * matching SetSlotInfo overload. SetSlotInfo fills the sender, message, count and icon widgets,
 * swaps between the item and NPC backgrounds, and starts a countdown coroutine that rewrites
 * m_DeleteDate until the mail expires. OnDespawnedDrawItem stops those coroutines and releases the
 * sender photo, because the same slot object is filled again for other mails. OnReceivePostClick
 * runs client-side capacity checks before sending the claim request. ReceiveAction queues the
 * floating reward effects at the item background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using Valrinor.SDK;
using ZenteDex.Network;
public class RsUILayoutPostSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Shows a 3D model of a placeable attachment inside the slot. When its FieldObj is still null
    /// after a spawn attempt, SetSlotInfo shows the flat icon sprite instead.
    /// </summary>
    public RsObjectHandler m_ObjectHandler = null;
    public RsUIBaseItemSlotInfo m_ItemSlotInfo = null;
    /// <summary>
    /// SetSlotInfo turns m_BgItem and m_BgNPc on and off opposite to each other. ReceiveAction also
    /// uses m_BgItem's world position as the origin of every reward effect it queues.
    /// </summary>
    public GameObject m_BgItem = null;
    public GameObject m_BgNPc = null;
    public UILabel m_BigNpcName = null;
    public UISprite m_BigNpcIcon = null;
    public UISprite m_ItemIconSprite = null;
    public UISprite m_SkinColorBGLayerA = null;
    public UISprite m_SkinColorBGLayerB = null;
    /// <summary>
    /// Turned on only in the NZMessage path, when the mailbox row has no NPC data and senderId is
    /// not empty.
    /// </summary>
    public UI2DSprite m_SenderSprite = null;
    public UILabel m_SenderName = null;
    public UILabel m_SenderMsg = null;
    /// <summary>
    /// Rewritten by the UpdateExpireTime coroutines every 0.1 seconds while they run.
    /// </summary>
    public UILabel m_DeleteDate = null;
    /// <summary>
    /// Shown only when the attachment quantity is 2 or more, so a single item shows no number.
    /// </summary>
    public UILabel m_ValueCount = null;
    public UISprite m_NpcIconBig = null;
    public UISprite m_NpcIconSmall = null;
    /// <summary>
    /// Loads the sender's profile picture from the senderProfile value. OnDespawnedDrawItem
    /// releases its texture so a recycled slot does not keep the old picture.
    /// </summary>
    public RsUIUrlImageLoader UserPhoto;

    /// <summary>
    /// The shape NZMessage.resourceMap is converted into by RsNetFunction.ToObject. The callers
    /// check keys such as "mailboxSendingType" and "mailText" with ContainsKey before they rely on
    /// the matching fields. The counts stay strings because they are passed straight into the
    /// string.Format placeholders of mailbox.Name.
    /// </summary>
    private class valrinorMailBoxRes
    {
        public Ref_MailBox mailboxSendingType;
        public string dailyLoopCount;
        public string dDayCount;
        public string inviteCount;
        public string senderProfile;
        /// <summary>
        /// Keyed by the language codes "kor", "eng" and "jpn", as chosen at the start of
        /// SetSlotInfo(NZMessage).
        /// </summary>
        public Dictionary<string, string> mailText;
        public string senderNickname;
    }

    /// <summary>
    /// Each constructor fills exactly one of the three sources and leaves the other two null.
    /// OnSpawnedDrawItem draws from Post or NZPost, so an instance built from DBC_ItemData alone
    /// causes no SetSlotInfo call. The new modifier hides an inherited member with the same name.
    /// </summary>
    public new class ItemSlotData : RsUILayoutItem.DrawData
    { 
        private DBC_ItemData m_ItemData = null; 
        private CDPost m_Post = null; 
        private NZMessage mNZPost = null; 

        public ItemSlotData(DBC_ItemData Data)
        {
            m_ItemData = Data;
        }

        public ItemSlotData(CDPost Post)
        {
            m_Post = Post;
        }

        public ItemSlotData(NZMessage NZPostMsg)
        {
            mNZPost = NZPostMsg;
        }

        public DBC_ItemData ItemData { get { return m_ItemData; } }
        public CDPost Post { get { return m_Post; } }
        public NZMessage NZPost { get { return mNZPost; } }
    };

    public delegate void _OnDrawItemClick(RsUILayoutItem item);
    
    /// <summary>
    /// Counts down a CDPost's lifetime. Remaining seconds are the mailbox row's ExpireTime minus
    /// the seconds elapsed since Post.CreateDate. For example, an ExpireTime of 86400 and a post
    /// created 3600 seconds ago gives 82800. The remaining time is formatted into m_DeleteDate on
    /// every pass.
    /// </summary>
    IEnumerator UpdateExpireTime(CDPost Post)
    {
        int intRtn = 1;

        DBC_MailBox dbcMainbox = DBC_MailBox.GetData((int)Post.MailBoxType, true);
        DateTime CurDate = RsUtil.stringToDateTime(Post.CreateDate);
        while (intRtn > 0)
        {
            // CreateDate is compared against the server-local clock rather than the device clock,
            // so every client counts from the same reference.
            TimeSpan ts = RsNetwork.CalculateServerLocalNow - CurDate;
            // The int cast drops the fractional seconds. The loop ends on the first pass where the
            // result is 0 or less.
            intRtn = dbcMainbox.ExpireTime - (int)ts.TotalSeconds;

            if (intRtn > 0)
            {
                string strTime = RsUtil.GetLabelTime(intRtn, false);
                m_DeleteDate.text = string.Format("{0} {1}", RsString.Get(Ref_GameString.Time_Last), strTime);
            }
            else
            {
                m_DeleteDate.text = RsString.Get(Ref_GameString.Dsc_Post_Expired);
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Reached once the countdown crosses zero. A post that is already expired when the
        // coroutine starts takes one pass through the loop, waits 0.1 seconds, and then reaches
        // this point. So the post box refresh still fires about 0.1 seconds after the slot is
        // drawn.
        m_DeleteDate.text = RsString.Get(Ref_GameString.Dsc_Post_Expired);
        RsUIMode.WindowPostBox.OnClickRefresh();
        yield return null;
    }
    /// <summary>
    /// Counts down to an absolute Unix expiry time, compared against the server's UTC clock. A
    /// message expiring 90 seconds ahead shows 90 seconds of countdown and then the expired text.
    /// Unlike the CDPost overload, it does not refresh the post box when the time runs out.
    /// </summary>
    IEnumerator UpdateExpireTime(long expiryTime)
    {
        DateTime ExpiryDate = RsUtil.UnixTimeStampToDateTime(expiryTime);

        int intRtn = 1;

        while (intRtn > 0)
        {
            TimeSpan ts = ExpiryDate - RsNetwork.CalculateServerUtcNow;
            intRtn = (int)ts.TotalSeconds;

            if (intRtn > 0)
            {
                string strTime = RsUtil.GetLabelTime(intRtn, false);
                m_DeleteDate.text = string.Format("{0} {1}", RsString.Get(Ref_GameString.Time_Last), strTime);
            }
            else
            {
                m_DeleteDate.text = RsString.Get(Ref_GameString.Dsc_Post_Expired);
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }
    /// <summary>
    /// Fills the slot from a server message. Sender and message text come first, along two
    /// branches: admin mail, and all other mail. The attachment visuals come after. Several steps
    /// write m_SenderName and m_BigNpcName in turn, so the last write that runs decides what is
    /// shown.
    /// </summary>
    void SetSlotInfo(NZMessage NZmsg, RsUILayoutItem owner)
    {
        // Every call starts another countdown. The StopAllCoroutines in OnDespawnedDrawItem is
        // what ends it when the slot is reused.
        StartCoroutine(UpdateExpireTime(NZmsg.expiryTime));

        bool isNpcSprite = false;
        valrinorMailBoxRes mData;
        // Any language not listed in the switch keeps the "eng" default when localized mail text
        // is looked up.
        string lang = "eng";
        switch (RsLanguage.CurrentLanguage) {
            case RsLanguage.eDefine._Kor:
                lang = "kor";
                break;
            case RsLanguage.eDefine._Eng:
                lang = "eng";
                break;
            case RsLanguage.eDefine._Jpn:
                lang = "jpn";
                break;
        }

        // Mail counts as admin mail when it comes from the admin message box id, or when the
        // sender id is literally "admin".
        if (NZmsg.messageBoxId == RsNetValrinorMsg_Post.AdminMessageBoxId || NZmsg.senderId == "admin") {
            bool hasFriendProfile = false;
            // resourceMap is converted only when it carries a sending type. Without one, the body
            // text is shown with the NGUI colour prefix.
            if (NZmsg.resourceMap.ContainsKey("mailboxSendingType")) {
                mData = RsNetFunction.ToObject<valrinorMailBoxRes>(NZmsg.resourceMap);

                // The sending type enum is cast to its int value to look up the mailbox row. If no
                // row exists, the message label is left unchanged.
                DBC_MailBox mailbox = DBC_MailBox.GetData((int)mData.mailboxSendingType);
                if (mailbox != null) {
                    switch (mData.mailboxSendingType) {
                        case Ref_MailBox.Mailbox_FriendPresent_Get:
                            // A non-empty body is shown as is. Otherwise the mailbox name is used
                            // as a template: {0} gets senderNickname and {1} the first item's
                            // name, which stays empty if there are no items or the item code has
                            // no table row.
                            if (NZmsg.body.Length > 0) {
                                //친구의 선물 전달(친구에게 받은 메일)
                                m_SenderMsg.text = "[603930]" + NZmsg.body;
                            } else {
                                //친구의 선물 전달(친구에게 받은 메일)
                                string itemName = string.Empty;

                                if (NZmsg.items != null && NZmsg.items.Count > 0) {
                                    int itemID = (Convert.ToInt32(NZmsg.items[0].itemCode));
                                    var itemData = DBC_ItemData.GetData(itemID);

                                    if (itemData != null) {
                                        itemName = itemData.Name;
                                    }
                                }

                                m_SenderMsg.text = string.Format(mailbox.Name, mData.senderNickname, itemName);
                            }

                            // A non-empty profile string sets hasFriendProfile, which skips the
                            // fixed NPC fallback below. The friend's picture and nickname are then
                            // kept.
                            if (mData.senderProfile != null && mData.senderProfile != string.Empty) {
                                hasFriendProfile = true;
                                RsUtil.SetProfileImage(mData.senderProfile, UserPhoto);
                            }

                            // The nickname replaces both name labels only when it is neither null
                            // nor empty.
                            if (mData.senderNickname != null && mData.senderNickname != string.Empty) {
                                m_BigNpcName.text = mData.senderNickname;
                                m_SenderName.text = mData.senderNickname;
                            }
                            break;
                        case Ref_MailBox.Mailbox_FriendPresent_Bonus_Get:
                            //친구 선물 답례(친구에게 선물 보낸 메일)
                            m_SenderMsg.text = mailbox.Name;
                            break;
                    }
                }
            } else {
                m_SenderMsg.text = "[603930]" + NZmsg.body;
            }

            //관리자 메세지가 무조건 NPC캣으로 가면안됨. 친구가 보낸 경우 예외처리
            if (!hasFriendProfile) {
                //관리자 메세지 NPC캣
                var npcData = DBC_NpcData.GetData(3);
                // With no attachment the big NPC icon is used. With an attachment the small icon
                // is used, because the item background takes the slot.
                if (npcData != null) {
                    m_BigNpcName.text = npcData.NpcName;
                    m_SenderName.text = npcData.NpcName;

                    if (NZmsg.items.Count == 0) {
                        RsUtil.SetActive(m_BigNpcIcon, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_BigNpcIcon, npcData.AtlasType, npcData.NpcIcon);
                    } else {
                        RsUtil.SetActive(m_NpcIconSmall, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_NpcIconSmall, npcData.AtlasType, npcData.NpcIcon);
                    }
                }
            }
        } else {
            // Outside the admin branch, resourceMap is converted before the sending-type key is
            // checked. The profile and nickname checks further down therefore always have an
            // object to read.
            mData = RsNetFunction.ToObject<valrinorMailBoxRes>(NZmsg.resourceMap);

            if (NZmsg.resourceMap.ContainsKey("mailboxSendingType")) {
                DBC_MailBox mailbox = DBC_MailBox.GetData((int)mData.mailboxSendingType);

                if (mailbox != null) {
                    switch (mData.mailboxSendingType) {
                        // Daily and monthly rewards put the loop count string into the {0} of the
                        // mailbox name.
                        case Ref_MailBox.Mailbox_DailyReward:
                        case Ref_MailBox.Mailbox_MonthlyReward:
                            m_SenderMsg.text = string.Format(mailbox.Name, mData.dailyLoopCount);
                            break;

                        case Ref_MailBox.Mailbox_dDay:
                            // dDay, launching promotion and coupon mail share one lookup: the text
                            // for the current language code. If that language is missing from
                            // mailText, the label becomes an empty string. Without a "mailText"
                            // key, dDay and promotion mail leave the label unchanged, while coupon
                            // mail falls back to the mailbox name.
                            if (NZmsg.resourceMap.ContainsKey("mailText")) {
                                string mailText = string.Empty;

                                if (mData.mailText != null && mData.mailText.ContainsKey(lang)) {
                                    mData.mailText.TryGetValue(lang, out mailText);
                                }

                                m_SenderMsg.text = mailText;
                            }
                            break;

                        case Ref_MailBox.Mailbox_FriendInvite:
                            m_SenderMsg.text = string.Format(mailbox.Name, mData.inviteCount);
                            break;
                        case Ref_MailBox.Mailbox_LaunchingPromotion:
                            if (NZmsg.resourceMap.ContainsKey("mailText")) {
                                string mailText = string.Empty;

                                if (mData.mailText != null && mData.mailText.ContainsKey(lang)) {
                                    mData.mailText.TryGetValue(lang, out mailText);
                                }

                                m_SenderMsg.text = mailText;
                            }
                            break;
                        case Ref_MailBox.Mailbox_IapItem:
                        case Ref_MailBox.Mailbox_WelvevioBillingItem:
                            // Purchase mail names the first attached item in the template. With no
                            // items, the label is not touched.
                            if (NZmsg.items.Count > 0) {
                                int itemID = (Convert.ToInt32(NZmsg.items[0].itemCode));
                                var data3 = DBC_ItemData.GetData(itemID);

                                m_SenderMsg.text = string.Format(mailbox.Name, data3.Name);
                            }
                            break;
                        case Ref_MailBox.Mailbox_Square01_LuckyBoxReward:
                            m_SenderMsg.text = string.Format(mailbox.Name, mData.senderNickname);
                            break;
                        case Ref_MailBox.Mailbox_CouponItem:
                            if (NZmsg.resourceMap.ContainsKey("mailText")) {
                                string mailText = string.Empty;

                                if (mData.mailText != null && mData.mailText.ContainsKey(lang)) {
                                    mData.mailText.TryGetValue(lang, out mailText);
                                }

                                m_SenderMsg.text = mailText;
                            } else {
                                m_SenderMsg.text = mailbox.Name;
                            }
                            break;
                        default:
                            m_SenderMsg.text = mailbox.Name;
                            break;
                    }

                    // Finding an NPC for the mailbox sets isNpcSprite, which later stops the
                    // sender-id NPC lookup from replacing this icon.
                    var data = DBC_NpcData.GetData(mailbox.NpcId);
                    if (data != null) {
                        isNpcSprite = true;
                        m_SenderName.text = data.NpcName;
                        RsUtil.SetActive(m_NpcIconSmall, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_NpcIconSmall, data.AtlasType, data.NpcIcon);
                    } else {
                        // With no NPC row, the generic sender sprite appears only when a sender id
                        // exists.
                        if (NZmsg.senderId != string.Empty) {
                            RsUtil.SetActive(m_SenderSprite, true);
                        }
                    }
                }

                // The profile picture is loaded whether or not an NPC was found above.
                if (mData.senderProfile != null && mData.senderProfile != string.Empty) {
                    RsUtil.SetProfileImage(mData.senderProfile, UserPhoto);
                }

                // The nickname is written after the NPC name, so a non-empty nickname wins over
                // it.
                if (mData.senderNickname != null && mData.senderNickname != string.Empty) {
                    m_BigNpcName.text = mData.senderNickname;
                    m_SenderName.text = mData.senderNickname;
                } else {
                    // With no nickname and no NPC from the mailbox, the sender id itself is read
                    // as an NPC id. A non-numeric id makes Convert.ToInt32 throw a
                    // FormatException.
                    if (NZmsg.senderId != string.Empty && isNpcSprite == false) {
                        var data = DBC_NpcData.GetData(Convert.ToInt32(NZmsg.senderId));
                        if (data != null) {
                            m_BigNpcName.text = data.NpcName;
                            m_SenderName.text = data.NpcName;
                            RsUtil.SetActive(m_NpcIconSmall, true);
                            RsUIAtlasManager.Get.SetSpriteInfo(m_NpcIconSmall, data.AtlasType, data.NpcIcon);
                        }
                    }
                }
            } else {
                // Mail without a sending type shows the coloured body and fixed NPC record 3. In
                // this branch the small NPC icon is always the one used.
                m_SenderMsg.text = "[603930]" + NZmsg.body;
                var data = DBC_NpcData.GetData(3);
                if (data != null) {
                    m_BigNpcName.text = data.NpcName;
                    m_SenderName.text = data.NpcName;
                    RsUtil.SetActive(m_NpcIconSmall, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_NpcIconSmall, data.AtlasType, data.NpcIcon);
                }
            }
        }

        // Only the first attachment is drawn, even if the message carries several items.
        if (NZmsg.items.Count > 0) {
            m_BgItem.SetActive(true);
            m_BgItem.SetActive(true);
            m_BgNPc.SetActive(false);

            int itemID = (Convert.ToInt32(NZmsg.items[0].itemCode));
            var data = DBC_ItemData.GetData(itemID);
            if (data != null) {
                m_ObjectHandler.DespawnObject();
                // Only placeable items of model or produce type get a spawned 3D model. Before the
                // spawn, the handler is given the UIRect on the layout's parent as its first
                // clipping rect. Any other item leaves FieldObj null and falls through to the
                // sprite icon.
                if (m_ObjectHandler != null
                    && data.ItemType == Ref_ItemType.PLACEITEM) {
                    if (data.PlaceType == Type_ItemPlaceType.MODELTYPE
                        || data.PlaceType == Type_ItemPlaceType.PRODUCETYPE) {
                        m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                        m_ObjectHandler.SpawnFieldObjectInUI(data.ItemId, 0, eNGUIRectKind.Small);
                    }
                }

                if (m_ObjectHandler.FieldObj == null) {
                    m_ObjectHandler.DespawnObject();
                    RsUtil.SetActive(m_ItemIconSprite, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, data.AtlasType, data.IconId);

                    // A skin colour id of 0 means no tint. A non-zero id turns its layer on with
                    // that layer's own sprite and the colour RsUtil.GetColorById returns for the
                    // id.
                    int skinColorId_A = 0;
                    int skinColorId_B = 0;

                    skinColorId_A = data.SkinColorAId;
                    skinColorId_B = data.SkinColorBId;
                    if (skinColorId_A != 0) {
                        RsUtil.SetActive(m_SkinColorBGLayerA, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerA, data.AtlasType, data.IconId_ColorA);
                        RsUtil.SetWidgetColor(m_SkinColorBGLayerA, RsUtil.GetColorById(skinColorId_A));
                    } else {
                        RsUtil.SetActive(m_SkinColorBGLayerA, false);
                    }

                    if (skinColorId_B != 0) {
                        RsUtil.SetActive(m_SkinColorBGLayerB, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerB, data.AtlasType, data.IconId_ColorB);
                        RsUtil.SetWidgetColor(m_SkinColorBGLayerB, RsUtil.GetColorById(skinColorId_B));
                    } else {
                        RsUtil.SetActive(m_SkinColorBGLayerB, false);
                    }
                } else {
                    // When a 3D model was spawned, the flat icon and both colour layers are hidden
                    // so they do not overlap it.
                    RsUtil.SetActive(m_ItemIconSprite, false);
                    RsUtil.SetActive(m_SkinColorBGLayerA, false);
                    RsUtil.SetActive(m_SkinColorBGLayerB, false);
                }
            }

            if (NZmsg.items != null && NZmsg.items.Count > 0 && NZmsg.items[0] != null) {
                // A quantity of 1 hides the counter. A quantity of 5 shows "5".
                if (NZmsg.items[0].quantity < 2) {
                    RsUtil.SetActive(m_ValueCount, false);
                } else {
                    RsUtil.SetActive(m_ValueCount, true);
                    m_ValueCount.text = NZmsg.items[0].quantity.ToString();
                }
            } else {
                RsUtil.SetActive(m_ValueCount, false);
            }
        } else {
            // Mail with no attachment shows the NPC background and no counter.
            m_BgNPc.SetActive(true);
            m_BgItem.SetActive(false);
            RsUtil.SetActive(m_ValueCount, false);
        }
    }
    /// <summary>
    /// Fills the slot from a local CDPost. The item background is always used here, the icon comes
    /// from the reward kind or the item table, and the text and countdown come from the mailbox
    /// row.
    /// </summary>
    void SetSlotInfo(CDPost Post, RsUILayoutItem owner)
    {
        m_BgItem.SetActive(true);
        m_BgNPc.SetActive(false);

        // Rewards that are not items, such as currencies, get a kind-specific icon and no colour
        // layers.
        if (Post.Post_ValueKind != Ref_RewardType.ITEM)
        {
            RsUtil.SetRewardIcon(m_ItemIconSprite, Post.Post_ValueKind);
            RsUtil.SetActive(m_SkinColorBGLayerA, false);
            RsUtil.SetActive(m_SkinColorBGLayerB, false);
        }
        else
        {
            // For item rewards, Post_Value holds the item id.
            DBC_ItemData data = DBC_ItemData.GetData(Post.Post_Value);
            if (m_ObjectHandler != null
                && data.ItemType == Ref_ItemType.PLACEITEM)
            {
                if (data.PlaceType == Type_ItemPlaceType.MODELTYPE
                    || data.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                    m_ObjectHandler.SpawnFieldObjectInUI(data.ItemId, 0,eNGUIRectKind.Small);
                }
            }

            if (m_ObjectHandler.FieldObj == null)
            {
                m_ObjectHandler.DespawnObject();
                RsUtil.SetActive(m_ItemIconSprite, true);
                RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, data.AtlasType, data.IconId);

                int skinColorId_A = 0;
                int skinColorId_B = 0;

                // A unique item's own skin colours override the defaults from the item table.
                if (Post.UniqItem != null)
                {
                    skinColorId_A = Post.UniqItem.SkinColorIdA;
                    skinColorId_B = Post.UniqItem.SkinColorIdB;
                }
                else
                {
                    skinColorId_A = data.SkinColorAId;
                    skinColorId_B = data.SkinColorBId;
                }
                if (skinColorId_A != 0)
                {
                    RsUtil.SetActive(m_SkinColorBGLayerA, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerA, data.AtlasType, data.IconId_ColorA);
                    RsUtil.SetWidgetColor(m_SkinColorBGLayerA, RsUtil.GetColorById(skinColorId_A));
                }
                else
                {
                    RsUtil.SetActive(m_SkinColorBGLayerA, false);
                }

                if (skinColorId_B != 0)
                {
                    RsUtil.SetActive(m_SkinColorBGLayerB, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerB, data.AtlasType, data.IconId_ColorB);
                    RsUtil.SetWidgetColor(m_SkinColorBGLayerB, RsUtil.GetColorById(skinColorId_B));
                }
                else
                {
                    RsUtil.SetActive(m_SkinColorBGLayerB, false);
                }
            }
            else
            {
                RsUtil.SetActive(m_ItemIconSprite, false);
                RsUtil.SetActive(m_SkinColorBGLayerA, false);
                RsUtil.SetActive(m_SkinColorBGLayerB, false);
            }
        }

        DBC_MailBox mailbox = DBC_MailBox.GetData((int)Post.MailBoxType);

        if (mailbox != null)
        {
            // Daily reward mail puts Post_DailyRewardDay into the {0} of the mailbox name. Every
            // other type shows the name as is.
            if (Post.MailBoxType == Ref_MailBox.Mailbox_DailyReward)
                RsUtil.SetLabelText(m_SenderMsg, string.Format(mailbox.Name, Post.Post_DailyRewardDay));
            else
                m_SenderMsg.text = mailbox.Name;

            // The date is cleared first, so mail from a non-expiring mailbox shows no date at all.
            m_DeleteDate.text = string.Empty;
            if (mailbox.IsExpire == true)
            {
                StartCoroutine(UpdateExpireTime(Post));
            }
            else
            {
                // Stopping all coroutines ends any countdown left on this reused slot by a
                // previously drawn mail.
                StopAllCoroutines();
            }

            var data = DBC_NpcData.GetData(mailbox.NpcId);
            if (data != null)
            {
                m_SenderName.text = data.NpcName;
            }

            // Post_SubValue is the reward quantity. These counter updates run only when a mailbox
            // row was found.
            if (Post.Post_SubValue < 2)
            {
                RsUtil.SetActive(m_ValueCount, false);
            }
            else
            {
                RsUtil.SetActive(m_ValueCount, true);
                m_ValueCount.text = Post.Post_SubValue.ToString();
            }
        }
    }

    /// <summary>
    /// Queues floating reward effects for the first attachment of a claimed message, starting at
    /// the item background. For GET* item types the effect is the difference between prevMoney and
    /// the current profile, so nothing shows unless the value went up. For example, gold of 1000
    /// before and 1500 now queues +500 with a total of 1500. Messages with no items, or a null
    /// prevMoney, produce no effects.
    /// </summary>
    public void ReceiveAction(NZMessage NZPost, GetAttachedBenefitRes BenefitRes , UserMoney prevMoney,ref long prevExp)
    {
        if (NZPost == null)
            return;

        if (NZPost.items.Count > 0 && prevMoney != null )
        {
            int itemID = (Convert.ToInt32(NZPost.items[0].itemCode));
            var data = DBC_ItemData.GetData(itemID);
            // index starts at 0 on every call and is passed by ref to each Add call made in this
            // method.
            int index = 0;
            Vector3 pos = m_BgItem.transform.position;
            switch (data.ItemType)
            {
                case Ref_ItemType.GETGOLDITEM:
                    if(prevMoney.gold < RsGlobalUserMgr.Get.MyData.Profile.Gold)
                    {
                        long diffGold = RsGlobalUserMgr.Get.MyData.Profile.Gold - prevMoney.gold;
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)diffGold, (int)RsGlobalUserMgr.Get.MyData.Profile.Gold, ref index, false, pos);
                    }
                    break;
                case Ref_ItemType.GETCASHITEM:
                    // Cash is compared as free plus paid, both for the snapshot and for the
                    // current profile.
                    int curtCash = RsGlobalUserMgr.Get.MyData.Profile.Cash_Free + RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
                    if((prevMoney.cashFree + prevMoney.cashPay) < curtCash)
                    {
                        int diffCash = curtCash - (prevMoney.cashFree + prevMoney.cashPay);
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, diffCash, curtCash, ref index, false, pos);
                    }
                    break;
                case Ref_ItemType.GETHEARTITEM:
                    if(prevMoney.heart < RsGlobalUserMgr.Get.MyData.Profile.Heart)
                    {
                        int diffHeart = RsGlobalUserMgr.Get.MyData.Profile.Heart - prevMoney.heart;
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, diffHeart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref index, false, pos);
                    }
                    break;
                case Ref_ItemType.GETEXPITEM:
                    {
                        // prevExp is raised by the quantity before AddExp is called. A caller
                        // handling several mails in a row gets a running total, for example 200
                        // plus 50 gives 250.
                        prevExp += (int)NZPost.items[0].quantity;
                        RsUIPanelResultObjMgr.Get.AddExp((int)NZPost.items[0].quantity, prevExp, ref index, false, pos);
                    }
                    break;
                case Ref_ItemType.GETGFITEM:
                    break;
                // Money items take their deltas from the server response instead of comparing
                // profiles. CASH and REALCASH both appear as CASH. The third argument here is the
                // snapshot amount, not the current total.
                case Ref_ItemType.MONEYITEM:
                    //우편에서 머니 아이템을 받은것이 확인되면 이쪽으로 들어옴
                    if (BenefitRes != null)
                    {
                        if (BenefitRes.attachedBenefit != null)
                        {
                            if (BenefitRes.attachedBenefit.addingUserItemResult.resourceResult.changingMoneyInfoMap!= null)
                            {
                                IDictionaryEnumerator mapBenefitMoney = BenefitRes.attachedBenefit.addingUserItemResult.resourceResult.changingMoneyInfoMap.GetEnumerator();
                                while (mapBenefitMoney.MoveNext())
                                {
                                    Ref_PriceType keyPT = (Ref_PriceType)mapBenefitMoney.Key;
                                    ChangingMoneyInfo changingMoney = (ChangingMoneyInfo)mapBenefitMoney.Value;
                                    switch (changingMoney.priceType)
                                    {
                                        case Ref_PriceType.GOLD:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, changingMoney.delta, (int)prevMoney.gold, ref index, false, pos);
                                            break;
                                        case Ref_PriceType.CASH:
                                        case Ref_PriceType.REALCASH:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, changingMoney.delta, (prevMoney.cashFree + prevMoney.cashPay), ref index, false, pos);
                                            break;
                                        case Ref_PriceType.HEART:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, changingMoney.delta, prevMoney.heart, ref index, false, pos);
                                            break;
                                    }
                                }
                            }

                            // Stack items are shown with their count. Each dressroom item is shown
                            // as a single piece.
                            if (BenefitRes.additionalUserStackItem != null)
                            {
                                IDictionaryEnumerator mapBenefitStack = BenefitRes.additionalUserStackItem.GetEnumerator();
                                while (mapBenefitStack.MoveNext())
                                {
                                    UserStackItem userStack = mapBenefitStack.Value as UserStackItem;
                                    RsUIPanelResultObjMgr.Get.AddItem(userStack.itemId, userStack.count, ref index, false, pos);
                                }
                            }
                            if (BenefitRes.additionalUserDressroomItem != null)
                            {
                                IDictionaryEnumerator mapBenefitUnique = BenefitRes.additionalUserDressroomItem.GetEnumerator();
                                while (mapBenefitUnique.MoveNext())
                                {
                                    UserDressroomItem userUnique = mapBenefitUnique.Value as UserDressroomItem;
                                    RsUIPanelResultObjMgr.Get.AddItem(userUnique.itemId, 1, ref index, false, pos);
                                }
                            }
                        }
                        
                    }

                    break;
                default:
                    // Every other item type is shown as a plain item with the message quantity.
                    RsUIPanelResultObjMgr.Get.AddItem(itemID, (int)NZPost.items[0].quantity, ref index, false, pos);
                    break;
            }
        }
    }

    /// <summary>
    /// Calls SetSlotInfo only when the draw data is exactly ItemSlotData; the type comparison
    /// rejects subclasses. It always returns None.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null
            && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData data = owner.mDrawData as ItemSlotData;

            if (data.Post != null)
                SetSlotInfo(data.Post, owner);

            if (data.NZPost != null)
                SetSlotInfo(data.NZPost, owner);
        }

        return eRsLayoutSpawnResult.None;
    }
    /// <summary>
    /// Ends the expiry countdowns, hides the NPC icons and drops the loaded photo texture, so the
    /// next mail drawn into this slot starts without the previous sender's visuals.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        StopAllCoroutines();

        RsUtil.SetActive(m_NpcIconBig, false);
        RsUtil.SetActive(m_NpcIconSmall, false);

        UserPhoto.ReleaseLoadedTexture();
        UserPhoto.m_UITexture.mainTexture = null;
    }
    /// <summary>
    /// Nothing is redrawn on update. The slot changes only through spawn and despawn.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }
    /// <summary>
    /// On the Valrinor network, shows info for the first attached item code, and only if there is
    /// one. On other networks the whole CDPost goes to the post box window.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null
            && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (slotData.NZPost.items.Count > 0)
                    RsUIMode.WindowPostBox.ShowItemInfo(Convert.ToInt32(slotData.NZPost.items[0].itemCode));
        }
            else
            {
                RsUIMode.WindowPostBox.ShowItemInfo(slotData.Post);
            }
        }
    }
    /// <summary>
    /// Claims a mail's attachment. On the Valrinor network, a mail with no items is deleted and
    /// removed from the window. Money items are requested without checks. Currency items are
    /// checked against their caps. All other items go through the possession-limit and
    /// inventory-space checks before any request is sent.
    /// </summary>
    public void OnReceivePostClick()
    {
        if (OwnerDrawData != null
            && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (slotData.NZPost.items.Count == 0)
                {
                    RsNetValrinorMsg_Post.PostDelete(slotData.NZPost);
                    long time = 0;
                    RsUIMode.WindowPostBox.ValrinorDeleteMessage(slotData.NZPost.messageId, null, null, ref time);
                    return;
                }

                int ItemID = (Convert.ToInt32(slotData.NZPost.items[0].itemCode));
                int ItemCount = (int)slotData.NZPost.items[0].quantity;

                int[] itemIDs = new int[1] { ItemID };
                int[] itemCounts = new int[1] { ItemCount };

                int isInventoryExpand = 0;
                int isDressroomExpand = 0;

                var data = DBC_ItemData.GetData(ItemID);

                // Money items go straight to the claim request; no cap or slot checks run for
                // them.
                if (data.ItemType == Ref_ItemType.MONEYITEM)
                {
                    RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), false, null);
                    return;
                }
                else 
                if (RsGlobalUserMgr.Get.MyData.IsItemTypeGET(data.ItemType))
                {
                    bool enoughCount = false;
                    long overCount = 0;

                    switch (data.ItemType)
                    {
                        case Ref_ItemType.GETCASHITEM:
                            // Only free cash is compared with the cap; paid cash is not counted.
                            // For example, with free cash 990, a count of 20 and a cap of 1000,
                            // enoughCount becomes true and overCount is 10, the room left.
                            if ((RsGlobalUserMgr.Get.MyData.Profile.Cash_Free + ItemCount) > RsServerConstants.Get.USER_FREE_CASH_MAX)
                            {
                                enoughCount = true;
                                overCount = RsServerConstants.Get.USER_FREE_CASH_MAX - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
                            }
                            break;
                        case Ref_ItemType.GETHEARTITEM:
                            if ((RsGlobalUserMgr.Get.MyData.Profile.Heart + ItemCount) > RsServerConstants.Get.USER_HEART_MAX)
                            {
                                enoughCount = true;
                                overCount = RsServerConstants.Get.USER_HEART_MAX - RsGlobalUserMgr.Get.MyData.Profile.Heart;
                            }
                            break;
                        case Ref_ItemType.GETGOLDITEM:
                            if ((RsGlobalUserMgr.Get.MyData.Profile.Gold + ItemCount) > RsServerConstants.Get.USER_GOLD_MAX)
                            {
                                enoughCount = true;
                                overCount = RsServerConstants.Get.USER_GOLD_MAX - RsGlobalUserMgr.Get.MyData.Profile.Gold;
                            }
                            break;
                    }

                    // Over a cap, the claim goes out only if the player presses OK. Any other
                    // answer sends nothing and the mail stays in the box.
                    if (enoughCount)
                    {
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Asset_Limit, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
                        {
                            if (result == Type_MessageBoxResult._OK)
                            {
                                RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), false, null);
                                return;
                            }
                        }, RsServerConstants.Get.USER_HEART_MAX);
                    }
                    else
                    {
                        RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), false, null);
                    }
                }
                else
                {
                    // The slot flags are tested in a fixed order: dressroom expansion, inventory
                    // expansion, stack overflow, unique overflow. The first flag found decides the
                    // popup. The claim is sent only when none of them is set.
                    if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(ItemID, ItemCount))
                    {
                        var enoughItemSlot = RsGlobalUserMgr.Get.MyData.IsEnoughItemSlotCount(itemIDs, itemCounts
                                                                 , ref isInventoryExpand, ref isDressroomExpand);

                        if ((enoughItemSlot & CDUser.eEnoughItemSlotResult.IsCanDressroomExpand) == CDUser.eEnoughItemSlotResult.IsCanDressroomExpand)
                        {
                            if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand)
                            {
                                RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                            }
                        }
                        else if ((enoughItemSlot & CDUser.eEnoughItemSlotResult.IsCanInventoryExpand) == CDUser.eEnoughItemSlotResult.IsCanInventoryExpand)
                        {
                            // An expansion window is offered only when an expand row exists for
                            // the next expansion level. Otherwise a no-space message is shown.
                            DBC_InventoryExpandData dbcRop = DBC_InventoryExpandData.GetData(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1, false);
                            if (dbcRop != null)
                            {
                                RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space);
                            }
                        }
                        else if ((enoughItemSlot & CDUser.eEnoughItemSlotResult.StackItemOver) == CDUser.eEnoughItemSlotResult.StackItemOver)
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space);
                        }
                        else if ((enoughItemSlot & CDUser.eEnoughItemSlotResult.UniqueItemOver) == CDUser.eEnoughItemSlotResult.UniqueItemOver)
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                        }
                        else
                        {
                            RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), false, null);
                        }
                    }
                    else
                    {
                        // Past the possession limit, the message shows the limit for the user's
                        // level. Pressing OK deletes the mail rather than claiming it.
                        int count = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(data.LimitCntLevelArray, data.LimitCntArray);
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Possession_Limit, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
                        {
                            if (result == Type_MessageBoxResult._OK)
                            {
                                RsNetValrinorMsg_Post.PostDelete(slotData.NZPost);
                                long time = 0;
                                RsUIMode.WindowPostBox.ValrinorDeleteMessage(slotData.NZPost.messageId, null, null, ref time);
                                return;
                            }
                        },count);
                    }
                }
            }
            else
            {
                // Outside the Valrinor network, the post box window handles the whole claim for
                // the CDPost.
                RsUIMode.WindowPostBox.ReceivePost(slotData.Post);
            }
        }
    }
}

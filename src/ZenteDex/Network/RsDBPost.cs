/*
 * Models one mailbox post: a reward described by a kind, a value and a sub-value, which can carry
 * a stack item or a unique item, plus sender and message text. The numeric fields live in Safe
 * wrappers that are reached only through the properties, so Clone gives the copy its own wrappers
 * rather than sharing them. The item constructors mark the post as a Sysop-sent ITEM reward whose
 * value is the item ID, and they stamp a creation time. The other constructors go through InitPost
 * and leave the mailbox type, the items and the creation time unset.
 */
using System;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBPost : RsDBVersion, ICloneable
	{
		public GameData.Ref_MailBox MailBoxType;
		public ePostSenderKind Post_SenderKind;
		public GameData.Ref_RewardType Post_ValueKind;
		public string CreateDate;

		public RsDBItem m_Stackitem;
		public RsDBUniqItem m_UniqItem;

		SafeInt64 m_UniqueKey = new SafeInt64();
		SafeInt m_Value       = new SafeInt();
		SafeInt m_SubValue    = new SafeInt();
		SafeInt m_DailyRewardDay = new SafeInt();
		
		public string Post_SenderName = string.Empty;
		public string Post_Message = string.Empty;

		public long	  Post_UniqueKey
		{
			get { return m_UniqueKey.Get();}
			set { m_UniqueKey.Set(value);}
		}

		public int  Post_Value
		{
			get { return m_Value.Get();}
			set { m_Value.Set(value);}
		}

		public int  Post_SubValue
		{
			get { return m_SubValue.Get();}
			set { m_SubValue.Set(value);}
		}

		public int  Post_DailyRewardDay
		{
            get { return m_DailyRewardDay.Get(); }
            set { m_DailyRewardDay.Set(value); }
		}

		/// <summary>
		/// Sets every reward field to zero or NONE, except SubValue, which becomes 1 through
		/// InitPost's default parameter rather than 0.
		/// </summary>
		public RsDBPost() { InitPost(0, ePostSenderKind.None, GameData.Ref_RewardType.NONE, 0); }
		public RsDBPost(long UniqueKey, ePostSenderKind SenderKind, GameData.Ref_RewardType ValueKind, int Value, int SubValue = 1, string SenderName = "", string Message = "" )
		{
			InitPost(UniqueKey, SenderKind, ValueKind, Value, SubValue, SenderName, Message);
		}

		/// <summary>
		/// The unique key stays 0 here and RsDBPostBox.AddPost writes the generated key after
		/// insertion. Uniqitem must be non-null because its Item_ID is read, and SubValue is fixed
		/// at 1.
		/// </summary>
		public RsDBPost(GameData.Ref_MailBox RefMailBox, RsDBUniqItem Uniqitem)
		{
			m_UniqItem = Uniqitem;
			m_Stackitem = null;
			MailBoxType = RefMailBox;
			Post_SenderKind = ePostSenderKind.Sysop;
			Post_ValueKind = GameData.Ref_RewardType.ITEM;
			Post_Value = m_UniqItem.Item_ID;
			Post_SubValue = 1;
			// Local time as fourteen digits from year down to second, so stamps in this format
			// sort in time order when compared as strings.
			CreateDate = System.DateTime.Now.ToString ("yyyyMMddHHmmss");
		}
		
		public RsDBPost(GameData.Ref_MailBox RefMailBox, RsDBItem Stackitem, int nCount)
		{
			m_UniqItem = null;
			m_Stackitem = Stackitem;
			MailBoxType = RefMailBox;
			Post_SenderKind = ePostSenderKind.Sysop;
			Post_ValueKind = GameData.Ref_RewardType.ITEM;
			Post_Value = Stackitem.Item_ID;
			// For a stack item the sub-value carries the count: a post of five of one item has
			// Post_Value equal to its Item_ID and Post_SubValue 5.
			Post_SubValue = nCount;	
			CreateDate = System.DateTime.Now.ToString ("yyyyMMddHHmmss");
		}

		public object Clone()
		{
			// MemberwiseClone shares the Safe wrapper objects with the source, so the copy gets
			// its own wrappers holding the same values.
			RsDBPost _RsDBPost = (RsDBPost)base.MemberwiseClone();
			_RsDBPost.m_UniqueKey = new SafeInt64();
			_RsDBPost.m_UniqueKey.Set(Post_UniqueKey);
			_RsDBPost.m_Value = new SafeInt();
			_RsDBPost.m_Value.Set(Post_Value);
			_RsDBPost.m_SubValue = new SafeInt();
			_RsDBPost.m_SubValue.Set(Post_SubValue);
			_RsDBPost.m_DailyRewardDay = new SafeInt();
			_RsDBPost.m_DailyRewardDay.Set(Post_DailyRewardDay);
            _RsDBPost.Post_SenderName = string.Copy(Post_SenderName);
            _RsDBPost.Post_Message = string.Copy(Post_Message);
			// CreateDate is null when the default or InitPost constructor was used, so it is
			// copied only when set.
			_RsDBPost.CreateDate = CreateDate != null ? string.Copy (CreateDate) : null;
			
			// Attached items are cloned only when present; a null item reference stays null in the
			// copy.
			if (m_Stackitem != null) {
				_RsDBPost.m_Stackitem = (RsDBItem)m_Stackitem.Clone ();
			}
			if (m_UniqItem != null) {
				_RsDBPost.m_UniqItem = (RsDBUniqItem)m_UniqItem.Clone ();
			}
			return _RsDBPost;
		}

		/// <summary>
		/// Resets only the key, sender, reward and text fields; MailBoxType, CreateDate and any
		/// attached item keep their current values.
		/// </summary>
		public void InitPost(long UniqueKey, ePostSenderKind SenderKind, GameData.Ref_RewardType ValueKind, int Value, int SubValue = 1, string SenderName = "", string Message = "" )
		{
			Post_UniqueKey = UniqueKey;
			Post_SenderKind = SenderKind;
			Post_ValueKind = ValueKind;
			Post_Value = Value;
			Post_SubValue = SubValue;
			Post_SenderName = SenderName;
			Post_Message = Message;
		}
	}
}

/*
 * Shared observable state for the square chat: flags for the max button, the scroll-down button
 * and the chat list, plus a user count, a channel maximum and a channel id. The class holds no
 * logic of its own. Other code sets these values and reads them back through the plain properties
 * or the Property objects, and code that goes through Get works on one instance.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDSquareChat : Context
	{
		/// <summary>
		/// Built on first access and returned unchanged afterwards. Instances made with the public
		/// constructor are separate from this one.
		/// </summary>
		public static CDSquareChat Get {
			get {
				if (m_instance == null) {
					m_instance = new CDSquareChat ();
				}
				return m_instance;
			}
		}

		public CDSquareChat()
		{
			
		}

		#region IsShowMaxBtn
		/// <summary>
		/// Each flag's value is stored only in its PropertyBool. IsShowMaxBtn reads and writes
		/// through it, so holders of the Property see each change.
		/// </summary>
		private readonly PropertyBool _privateIsShowMaxBtnProperty = new PropertyBool();
		public PropertyBool IsShowMaxBtnProperty
		{
			get
			{
				return _privateIsShowMaxBtnProperty;
			}
		}
		
		public bool IsShowMaxBtn
		{
			get
			{
				return this.IsShowMaxBtnProperty.GetValue();
			}
			
			set
			{
				this.IsShowMaxBtnProperty.SetValue(value);
			}
		}
		#endregion

		#region IsShowScrollDownBtn
		private readonly PropertyBool _privateIsShowScrollDownBtnProperty = new PropertyBool();
		public PropertyBool IsShowScrollDownBtnProperty
		{
			get
			{
				return _privateIsShowScrollDownBtnProperty;
			}
		}
		
		public bool IsShowScrollDownBtn
		{
			get
			{
				return this.IsShowScrollDownBtnProperty.GetValue();
			}
			
			set
			{
				this.IsShowScrollDownBtnProperty.SetValue(value);
			}
		}
		#endregion

		#region IsShowChatList
		private readonly PropertyBool _privateIsShowChatListProperty = new PropertyBool();
		public PropertyBool IsShowChatListProperty
		{
			get
			{
				return _privateIsShowChatListProperty;
			}
		}
		
		public bool IsShowChatList
		{
			get
			{
				return this.IsShowChatListProperty.GetValue();
			}
			
			set
			{
				this.IsShowChatListProperty.SetValue(value);
			}
		}
		#endregion

		#region UserCount
		/// <summary>
		/// UserCount and ChannelMaxCount are set independently; this class enforces no relation
		/// between them.
		/// </summary>
		private readonly PropertyInt _privateUserCountProperty = new PropertyInt();
		public PropertyInt UserCountProperty
		{
			get
			{
				return _privateUserCountProperty;
			}
		}
		
		public int UserCount
		{
			get
			{
				return this.UserCountProperty.GetValue();
			}
			
			set
			{
				this.UserCountProperty.SetValue(value);
			}
		}
		#endregion

		#region ChannelMaxCount
		private readonly PropertyInt _privateChannelMaxCountProperty = new PropertyInt();
		public PropertyInt ChannelMaxCountProperty
		{
			get
			{
				return _privateChannelMaxCountProperty;
			}
		}
		
		public int ChannelMaxCount
		{
			get
			{
				return this.ChannelMaxCountProperty.GetValue();
			}
			
			set
			{
				this.ChannelMaxCountProperty.SetValue(value);
			}
		}
		#endregion

		#region ChannelID
		/// <summary>
		/// The channel id is kept as a string, and nothing here validates it.
		/// </summary>
		private readonly PropertyString _privateChannelIDProperty = new PropertyString();
		public PropertyString ChannelIDProperty
		{
			get
			{
				return _privateChannelIDProperty;
			}
		}
		
		public string ChannelID
		{
			get
			{
				return this.ChannelIDProperty.GetValue();
			}
			
			set
			{
				this.ChannelIDProperty.SetValue(value);
			}
		}
		#endregion

		/// <summary>
		/// Backing field for Get. It stays null until the first access.
		/// </summary>
		private static CDSquareChat m_instance = null;
	}
}

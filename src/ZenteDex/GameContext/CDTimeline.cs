/*
 * Holds the timeline screen's state in one lazily created object, reached through Get. Most values
 * sit inside EZData Property objects. Each plain accessor forwards to that object's GetValue or
 * SetValue, so code holding the Property object and code using the plain accessor read and write
 * the same value. UIType and SelectNoticeContentId are plain fields outside that scheme. Nothing
 * here computes or checks values: callers write the counts, flags and strings, and other code
 * reads them back.
 */
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDTimeline : Context
	{
		/// <summary>
		/// Three article views. UIType has no initializer, so it starts as Main, the member with
		/// value 0, until a caller assigns another.
		/// </summary>
		public enum UIArticleType
		{
			Main,
			Tag,
			Post,
		}
		/// <summary>
		/// This is a plain field, not a Property. An assignment reaches only code that reads the
		/// field itself, not anything holding a Property object.
		/// </summary>
		public UIArticleType				UIType;
		/// <summary>
		/// Starts as an empty string rather than null, so a reader can call string members on it
		/// before any notice is chosen.
		/// </summary>
		public string						SelectNoticeContentId = string.Empty;

		/// <summary>
		/// Creates the instance on the first read and returns that same object on every later read,
		/// so all callers share one set of values. The class declares no constructor, so new
		/// CDTimeline() still compiles, but it yields a separate object whose values are not
		/// shared.
		/// </summary>
		public static CDTimeline Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDTimeline();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Each value pairs a private Property field, built with the instance, with a getter that
		/// exposes that object and a plain accessor that forwards to it. The field is never
		/// reassigned, so anyone holding the object keeps seeing later writes.
		/// </summary>
		PropertyBool _privateIsArticleEmptyProperty = new PropertyBool();

		public PropertyBool IsArticleEmptyProperty { get { return _privateIsArticleEmptyProperty; } }
		public bool IsArticleEmpty { get { return IsArticleEmptyProperty.GetValue(); } set { IsArticleEmptyProperty.SetValue(value); } }

		/// <summary>
		/// The spelling is kept as is: IsNoticeEmpytProperty and IsNoticeEmpyt must be used exactly
		/// as written.
		/// </summary>
		PropertyBool _privateIsNoticeEmpytProperty = new PropertyBool();

		public PropertyBool IsNoticeEmpytProperty { get { return _privateIsNoticeEmpytProperty; } }
		public bool IsNoticeEmpyt { get { return IsNoticeEmpytProperty.GetValue(); } set { IsNoticeEmpytProperty.SetValue(value); } }

		PropertyBool _privateRefreshProperty = new PropertyBool();

		public PropertyBool RefreshProperty { get { return _privateRefreshProperty; } }
		public bool Refresh { get { return RefreshProperty.GetValue(); } set { RefreshProperty.SetValue(value); } }

		/// <summary>
		/// NoticeCount and NewArticleCount are stored as given. Neither setter changes the other
		/// count or the two empty flags, so callers update IsArticleEmpty and IsNoticeEmpyt
		/// themselves.
		/// </summary>
		PropertyInt _privateNoticeCountProperty = new PropertyInt();

		public PropertyInt NoticeCountProperty { get { return _privateNoticeCountProperty; } }
		public int NoticeCount { get { return NoticeCountProperty.GetValue(); } set { NoticeCountProperty.SetValue(value); } }

		PropertyInt _privateNewArticleCountProperty = new PropertyInt();

		public PropertyInt NewArticleCountProperty { get { return _privateNewArticleCountProperty; } }
		public int NewArticleCount { get { return NewArticleCountProperty.GetValue(); } set { NewArticleCountProperty.SetValue(value); } }

		PropertyString _privateSelectTagProperty = new PropertyString();

		public PropertyString SelectTagProperty { get { return _privateSelectTagProperty; } }
		public string SelectTag { get { return SelectTagProperty.GetValue(); } set { SelectTagProperty.SetValue(value); } }

		PropertyInt _privateLoveUserCountProperty = new PropertyInt();

		public PropertyInt LoveUserCountProperty { get { return _privateLoveUserCountProperty; } }
		public int LoveUserCount { get { return LoveUserCountProperty.GetValue(); } set { LoveUserCountProperty.SetValue(value); } }

		/// <summary>
		/// RemainText and IsWrite here are distinct from the members of the same names on
		/// CDTimelineWrite. Setting one leaves the other unchanged.
		/// </summary>
		PropertyInt _privateRemainTextProperty = new PropertyInt();

		public PropertyInt RemainTextProperty { get { return _privateRemainTextProperty; } }
		public int RemainText { get { return RemainTextProperty.GetValue(); } set { RemainTextProperty.SetValue(value); } }

		PropertyBool _privateIsWriteProperty = new PropertyBool();

		public PropertyBool IsWriteProperty { get { return _privateIsWriteProperty; } }
		public bool IsWrite { get { return IsWriteProperty.GetValue(); } set { IsWriteProperty.SetValue(value); } }

		PropertyBool _privateIsWriteCommentProperty = new PropertyBool();

		public PropertyBool IsWriteCommentProperty { get { return _privateIsWriteCommentProperty; } }
		public bool IsWriteComment { get { return IsWriteCommentProperty.GetValue(); } set { IsWriteCommentProperty.SetValue(value); } }

		PropertyBool _privateIsShowWriteCommentProperty = new PropertyBool();

		public PropertyBool IsShowWriteCommentProperty { get { return _privateIsShowWriteCommentProperty; } }
		public bool IsShowWriteComment { get { return IsShowWriteCommentProperty.GetValue(); } set { IsShowWriteCommentProperty.SetValue(value); } }

		PropertyString _privateSympathy_titleProperty = new PropertyString();

		public PropertyString Sympathy_titleProperty { get { return _privateSympathy_titleProperty; } }
		public string Sympathy_title { get { return Sympathy_titleProperty.GetValue(); } set { Sympathy_titleProperty.SetValue(value); } }

		PropertyString _privateSympathy_eaProperty = new PropertyString();

		public PropertyString Sympathy_eaProperty { get { return _privateSympathy_eaProperty; } }
		public string Sympathy_ea { get { return Sympathy_eaProperty.GetValue(); } set { Sympathy_eaProperty.SetValue(value); } }

		PropertyBool _privateIsSympathyIconProperty = new PropertyBool();

		public PropertyBool IsSympathyIconProperty { get { return _privateIsSympathyIconProperty; } }
		public bool IsSympathyIcon { get { return IsSympathyIconProperty.GetValue(); } set { IsSympathyIconProperty.SetValue(value); } }

		/// <summary>
		/// This is static, so it lasts for the life of the program's static state. It stays null
		/// until Get is first read.
		/// </summary>
		private static CDTimeline m_instance = null;
	}
}

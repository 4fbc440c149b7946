/*
 * Keeps four independent on/off flags in one shared object reached through Get. Each flag is
 * stored in an EZData PropertyBool behind a plain bool accessor. Nothing here ties the flags
 * together, so any combination of them can be true at once.
 */
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDTimelineSetting : Context
	{
		/// <summary>
		/// Creates the shared instance on first read and returns it afterward. An object made with
		/// new CDTimelineSetting() is separate and does not share these flags.
		/// </summary>
		public static CDTimelineSetting Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDTimelineSetting();
				}
				return m_instance;
			}
		}

		PropertyBool _privateIsShareProperty = new PropertyBool();

		public PropertyBool IsShareProperty { get { return _privateIsShareProperty; } }
		public bool IsShare { get { return IsShareProperty.GetValue(); } set { IsShareProperty.SetValue(value); } }

		PropertyBool _privateIsDeleteProperty = new PropertyBool();

		public PropertyBool IsDeleteProperty { get { return _privateIsDeleteProperty; } }
		public bool IsDelete { get { return IsDeleteProperty.GetValue(); } set { IsDeleteProperty.SetValue(value); } }

		PropertyBool _privateIsHideProperty = new PropertyBool();

		public PropertyBool IsHideProperty { get { return _privateIsHideProperty; } }
		public bool IsHide { get { return IsHideProperty.GetValue(); } set { IsHideProperty.SetValue(value); } }

		PropertyBool _privateIsReportProperty = new PropertyBool();

		public PropertyBool IsReportProperty { get { return _privateIsReportProperty; } }
		public bool IsReport { get { return IsReportProperty.GetValue(); } set { IsReportProperty.SetValue(value); } }

		/// <summary>
		/// Null until Get is first read, then holds the one shared instance.
		/// </summary>
		private static CDTimelineSetting m_instance = null;
	}
}

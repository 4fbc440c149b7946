/*
 * Exposes three bindable boolean flags for a settings screen through one shared instance created
 * on first use. Each flag is available as a property object for data binding and as a plain bool
 * that reads and writes through it. Nothing here sets them, so their values come from whatever
 * code writes to the shared instance.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDSetting : Context
	{
		// 인스턴스.
		static CDSetting m_instance = null;
		/// <summary>
		/// Created on first access; all callers share it, so a flag set in one place is seen by
		/// every binding to it.
		/// </summary>
		public static CDSetting Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDSetting();
				}
				return m_instance;
			}
		}

		// 바인딩 변수.
		private readonly PropertyBool _privateShowCouponProperty = new PropertyBool();
		public PropertyBool ShowCouponProperty
		{
			get
			{
				return this._privateShowCouponProperty;
			}
		}
		public bool ShowCoupon
		{
			get
			{
				return this.ShowCouponProperty.GetValue();
			}
			set
			{
				this.ShowCouponProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsKakaoPlusFriendProperty = new PropertyBool();
		public PropertyBool IsKakaoPlusFriendProperty
		{
			get
			{
				return this._privateIsKakaoPlusFriendProperty;
			}
		}
		public bool IsKakaoPlusFriend
		{
			get
			{
				return this.IsKakaoPlusFriendProperty.GetValue();
			}
			set
			{
				this.IsKakaoPlusFriendProperty.SetValue(value);
			}
		}
		
		private readonly PropertyBool _privateIsShowAddKakaoPlusFriendProperty = new PropertyBool();
		public PropertyBool IsShowAddKakaoPlusFriendProperty
		{
			get
			{
				return this._privateIsShowAddKakaoPlusFriendProperty;
			}
		}
		public bool IsShowAddKakaoPlusFriend
		{
			get
			{
				return this.IsShowAddKakaoPlusFriendProperty.GetValue();
			}
			set
			{
				this.IsShowAddKakaoPlusFriendProperty.SetValue(value);
			}
		}

		// 생성자.
		public CDSetting()
		{
		}
	}
}

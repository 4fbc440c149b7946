/*
 * Stores the player's game settings. Each setting is held in an EZData property object so bound UI
 * can follow changes, and a plain getter/setter pair marked XmlElement reads and writes through
 * that object. Login details, a visit time and an NG-word address are kept as plain serialized
 * fields. Because the plain setters write into the property objects, values restored by
 * XmlSerializer land in the same objects the UI watches.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.Network;
using EZData;

namespace ZenteDex.GameContext
{
    #region [게임 옵션 컨텍스트]
    public class CDGameOption : EZData.Context
    {
        // 게임 설정
        private readonly PropertyBool _privateSound_BGM_ONProperty = new PropertyBool(true);
        private readonly PropertyBool _privateSound_FX_ONProperty = new PropertyBool(true);
        private readonly PropertyBool _privatePush_Alarm_ONProperty = new PropertyBool(true);
        private readonly PropertyBool _privatePush_Night_ONProperty = new PropertyBool(true);
        private readonly PropertyBool _privateTitle_ShowProperty = new PropertyBool(true);
        /// <summary>
        /// High_Spec_ON is the only switch that defaults to off; every other bool switch here
        /// defaults to on.
        /// </summary>
        private readonly PropertyBool _privateHigh_Spec_ONProperty = new PropertyBool(false);
        private readonly PropertyBool _privateSet_High_TextureProperty = new PropertyBool(true);
        /// <summary>
        /// Gift permission starts at Deny until a saved value or the player changes it.
        /// </summary>
        private readonly EZData.Property<ALLOW_GIFT> _privateAllow_GiftProperty = new EZData.Property<ALLOW_GIFT>(ALLOW_GIFT.Deny);

        private readonly PropertyBool _privateDownloadProfileImg_ONProperty = new PropertyBool(true);   // 프로필 이미지 다운로드 여부. (v2.0.2)

        private readonly PropertyBool _privateField_Icon_ONProperty = new PropertyBool(true);   // 작물 아이콘 자동 표시 여부.
    

        // 로그인 정보.
        [XmlElement]
        public bool IsLastServerNetwork = false;    // 마지막 네트워크
        [XmlElement]
        public string LastUserID = "GuestUser";    // 마지막 아이디

        /// <summary>
        /// Defaults to DateTime.MaxValue, the latest representable time, until a real time is
        /// stored.
        /// </summary>
        [XmlElement]
        public DateTime NPC_Visit_Time = DateTime.MaxValue;

        [XmlElement]
        public string SavedNGWordURL = string.Empty;   // 조회한 뒤 적용한 NG단어 목록의 주소(캡처등 해당 단어가 포함되지 않았는지 확인)

        /// <summary>
        /// Values are 0, 1 and 2 in declaration order, so Deny is 2.
        /// </summary>
        public enum ALLOW_GIFT
        {
            Allow_All = 0,
            Allow_Friend,
            Deny,
            /// <summary>
            /// TYPE_1 is an alias for value 1, so it compares equal to Allow_Friend, and the two
            /// names cannot both be separate case labels in one switch.
            /// </summary>
            TYPE_1 = Allow_Friend,
        }

        // 생성자
        public CDGameOption()
        {
        }

        // 접근자
        public PropertyBool Sound_BGM_ONProperty
        {
            // Returns the same object each time, so bindings made to it stay valid for this
            // context's lifetime.
            get { return _privateSound_BGM_ONProperty; }
        }
        // field
        [XmlElement]
        public bool Sound_BGM_ON
        {
            // Reads the current value out of the property object rather than a separate field, so
            // this accessor and the bound property never diverge.
            get { return this.Sound_BGM_ONProperty.GetValue(); }
            set { this.Sound_BGM_ONProperty.SetValue(value); }
        }

        // 접근자
        public PropertyBool Sound_FX_ONProperty
        {
            get { return _privateSound_FX_ONProperty; }
        }
        // field
        [XmlElement]
        public bool Sound_FX_ON
        {
            get { return this.Sound_FX_ONProperty.GetValue(); }
            set { this.Sound_FX_ONProperty.SetValue(value); }
        }
        // 접근자
        public PropertyBool Push_Alarm_ONProperty
        {
            get { return _privatePush_Alarm_ONProperty; }
        }
        // field
        [XmlElement]
        public bool Push_Alarm_ON
        {
            get { return this.Push_Alarm_ONProperty.GetValue(); }
            set { this.Push_Alarm_ONProperty.SetValue(value); }
        }
        // 접근자
        public PropertyBool Push_Night_ONProperty
        {
            get { return _privatePush_Night_ONProperty; }
        }
        // field
        [XmlElement]
        public bool Push_Night_ON
        {
            get { return this.Push_Night_ONProperty.GetValue(); }
            set { this.Push_Night_ONProperty.SetValue(value); }
        }

        public PropertyBool Title_ShowProperty
        {
            get { return _privateTitle_ShowProperty; }
        }
        // field
        [XmlElement]
        public bool Title_Show
        {
            get { return this.Title_ShowProperty.GetValue(); }
            set { this.Title_ShowProperty.SetValue(value); }
        }

        public PropertyBool High_Spec_ONProperty
        {
            get { return _privateHigh_Spec_ONProperty; }
        }
        // field
        [XmlElement]
        public bool High_Spec_ON
        {
            get { return this.High_Spec_ONProperty.GetValue(); }
            set { this.High_Spec_ONProperty.SetValue(value); }
        }

        public PropertyBool Set_High_TextureProperty
        {
            get { return _privateSet_High_TextureProperty; }
        }
        // field
        [XmlElement]
        public bool Set_High_Texture
        {
            get { return this.Set_High_TextureProperty.GetValue(); }
            set { this.Set_High_TextureProperty.SetValue(value); }
        }

        public EZData.Property<ALLOW_GIFT> Allow_GiftProperty
        {
            get { return _privateAllow_GiftProperty; }
        }
        // field
        [XmlElement]
        public ALLOW_GIFT Allow_Gift
        {
            // XmlSerializer writes this enum by member name, and the setter routes the restored
            // value into the bound property.
            get { return this.Allow_GiftProperty.GetValue(); }
            set { this.Allow_GiftProperty.SetValue(value); }
        }

        public PropertyBool DownloadProfileImg_ONProperty
        {
            get { return _privateDownloadProfileImg_ONProperty; }
        }
        // field
        [XmlElement]
        public bool DownloadProfileImg_ON
        {
            get { return this.DownloadProfileImg_ONProperty.GetValue(); }
            set { this.DownloadProfileImg_ONProperty.SetValue(value); }
        }
        // 접근자
        public PropertyBool Field_Icon_ONProperty
        {
            get { return _privateField_Icon_ONProperty; }
        }

        // field
        [XmlElement]
        public bool Field_Icon_ON
        {
            get { return this.Field_Icon_ONProperty.GetValue(); }
            set { this.Field_Icon_ONProperty.SetValue(value); }
        }
    }
    #endregion
}

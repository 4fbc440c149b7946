/*
 * Holds one avatar's appearance: the character id, the ids of eye color, hair skin, hair color,
 * clothes skin, body color and face skin, an in-use flag and a name. Only the name is a bindable
 * EZData property; the ids are plain public fields. Data arrives from a Network.UserAvatar, copied
 * field by field, or from a Network.RsDBAvatar, copied through RsNetFunction.CopyTo. It can be
 * turned back into either type, and SetPartId changes a single part by its type.
 */
using EZData;
namespace ZenteDex.GameContext
{
    public class CDAvatar : EZData.Context
    {
        public int AvatarId;
        public int CharacterId;
        public int EyeColorId;
        public int HairSkinId;
        public int HairColorId;
        public int ClothSkinId;
        public int BodyColorId;
        public int FaceSkinId;
        public bool IsUse;

        #region Property - AvatarName
        private readonly PropertyString _privateAvatarNameProperty = new PropertyString();
        public PropertyString AvatarNameProperty
        {
            get { return _privateAvatarNameProperty; }
        }
        public string AvatarName
        {
            get { return AvatarNameProperty.GetValue(); }
            set { AvatarNameProperty.SetValue(value); }
        }
        #endregion//Property - AvatarName

        /// <summary>
        /// Passes the target first and this second, the same order Clone_Client uses when filling a
        /// new RsDBAvatar from this avatar.
        /// </summary>
        public void CopyTo(CDAvatar avatar)
        {
            Network.RsNetFunction.CopyTo(avatar, this);
        }

        #region Set_함수
        /// <summary>
        /// With a null argument no field is copied, but the name fallback below still runs with the
        /// current AvatarId.
        /// </summary>
        public void SetByDB(Network.UserAvatar userAvatar)
        {
            if (null != userAvatar)
            {
                AvatarId = userAvatar.avatarId;
                AvatarName = userAvatar.avatarName;
                CharacterId = userAvatar.characterId;
                EyeColorId = userAvatar.eyeColorId;
                HairSkinId = userAvatar.hairSkinId;
                HairColorId = userAvatar.hairColorId;
                ClothSkinId = userAvatar.clothSkinId;
                BodyColorId = userAvatar.bodyColorId;
                FaceSkinId = userAvatar.faceSkinId;
                IsUse = userAvatar.isUse;
            }

            // An empty name is replaced by the slot's default name from the expand table, keyed by
            // AvatarId. If no row exists, the name stays empty.
            if (string.IsNullOrEmpty(AvatarName))
            {
                GameData.DBC_AvatarInventoryExpandData expandData = GameData.DBC_AvatarInventoryExpandData.GetData(AvatarId, true);
                if (null != expandData)
                {
                    AvatarName = expandData.SlotDefaultName;
                }
            }
        }
        /// <summary>
        /// Unlike the UserAvatar overload, this one applies no default-name fallback.
        /// </summary>
        public void SetByDB(Network.RsDBAvatar userAvatar)
        {
            if (null != userAvatar)
            {
                Network.RsNetFunction.CopyTo(this, userAvatar);
            }
        }
        #endregion//Set_함수

        /// <summary>
        /// Mirror of SetByDB(UserAvatar). It builds a new object field by field, so later changes
        /// to that object do not touch this avatar.
        /// </summary>
        public Network.UserAvatar Clone_Valrinor()
        {
            Network.UserAvatar userAvatar = new Network.UserAvatar();

            userAvatar.avatarId = AvatarId;
            userAvatar.avatarName = AvatarName;
            userAvatar.characterId = CharacterId;
            userAvatar.eyeColorId = EyeColorId;
            userAvatar.hairSkinId = HairSkinId;
            userAvatar.hairColorId = HairColorId;
            userAvatar.clothSkinId = ClothSkinId;
            userAvatar.bodyColorId = BodyColorId;
            userAvatar.faceSkinId = FaceSkinId;
            userAvatar.isUse = IsUse;

            return userAvatar;
        }
        public Network.RsDBAvatar Clone_Client()
        {
            Network.RsDBAvatar rsUserAvatar = new Network.RsDBAvatar();
            Network.RsNetFunction.CopyTo(rsUserAvatar, this);

            return rsUserAvatar;
        }
        /// <summary>
        /// Part types not listed leave every field unchanged. BODYTYPE maps to CharacterId rather
        /// than to a part field.
        /// </summary>
        public void SetPartId(GameData.Type_CharPartType partType, int partId)
        {
            switch(partType)
            {
                case GameData.Type_CharPartType.EYECOLOR:           EyeColorId = partId;        break;
                case GameData.Type_CharPartType.HAIRSKIN:           HairSkinId = partId;        break;
                case GameData.Type_CharPartType.HAIRCOLOR:          HairColorId = partId;       break;
                case GameData.Type_CharPartType.CLOTHESSKIN:        ClothSkinId = partId;       break;
                case GameData.Type_CharPartType.BODYCOLOR:          BodyColorId = partId;       break;
                case GameData.Type_CharPartType.FACESKIN:           FaceSkinId = partId;        break;
                case GameData.Type_CharPartType.BODYTYPE:           CharacterId = partId;       break;
            }
        }
    }
}

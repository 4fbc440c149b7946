/*
 * Keeps a user's level, starting at 1, and experience. AddUserExp hands the current experience and
 * the gain to RsNetGameData, which computes the new level and experience; SetUserLevelWithExp asks
 * it for the values of a given level.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBLevelInfo : RsDBVersion, System.ICloneable
    {
        public RsDBLevelInfo()
        {

        }

        SafeInt m_UserLevel = new SafeInt(1);
        public int UserLevel
        {
            get { return m_UserLevel.Get(); }
            set { m_UserLevel.Set(value); }
        }

        SafeInt64 m_UserExp = new SafeInt64();
        public long UserExp
        {
            get { return m_UserExp.Get(); }
            set { m_UserExp.Set(value); }
        }

        public object Clone()
        {
            RsDBLevelInfo clone
                    = (RsDBLevelInfo)this.MemberwiseClone();
            return clone;
        }

        public bool AddUserExp(int addExp, ref RsDBHome home, ResLevelUpInfo levelUpInfo)
        {
            // At or above the maximum level, both values are clamped to the maxima, no experience
            // is added and false is returned.
            if (UserLevel >= RsNetGameData.Get.MaxUserLevel)
            {
                UserLevel = RsNetGameData.Get.MaxUserLevel;
                UserExp = RsNetGameData.Get.MaxUserExp;

                return false;
            }

            int outLevel = 0;
            long outExp = 0;

            RsNetGameData.Get.GetUserLevelInfoByExp(UserExp, addExp, ref outLevel, ref outExp, levelUpInfo);

            UserLevel = outLevel;
            UserExp = outExp;

            return true;
        }

        public void SetUserLevelWithExp(int level)
        {
            int outLevel = 0;
            long outExp = 0;

            RsNetGameData.Get.GetUserLevelInfoByLevel(level, ref outLevel, ref outExp);

            UserLevel = outLevel;
            UserExp = outExp;
        }
    }
}

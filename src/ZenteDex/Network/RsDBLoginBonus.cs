/*
 * Records for periodic and monthly attendance rewards. Each holds the last receive date,
 * initialised to the UTC time of construction, and the last received day number, starting at -1;
 * Clone copies both value fields.
 */
using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// 정기 출석 보상
    /// </summary>
    //유저의 출석 보상 정보
    [Version(1)]
    public class RsDBLoginBonus : RsDBVersion, System.ICloneable
    {
        public DateTime LastReceiveDate = DateTime.UtcNow;
        public int LastReceiveDayNum = -1;

        public RsDBLoginBonus()
        { }

        public object Clone()
        {
            RsDBLoginBonus clone
                = (RsDBLoginBonus)this.MemberwiseClone();

            return clone;
        }
    }

    /// <summary>
    /// 월 출석 보상
    /// </summary>
    [Version(1)]
    public class RsDBLoginBonusMonthly : RsDBVersion, System.ICloneable
    {
        public DateTime LastReceiveDate = DateTime.UtcNow;
        public int LastReceiveDayNum = -1;

        public RsDBLoginBonusMonthly()
        { }

        public object Clone()
        {
            RsDBLoginBonusMonthly clone
                = (RsDBLoginBonusMonthly)this.MemberwiseClone();

            return clone;
        }
    }
}

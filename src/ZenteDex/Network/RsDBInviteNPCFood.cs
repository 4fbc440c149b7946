/*
 * Stores one ReleaseCoolTime value, defaulting to zero; Clone returns a memberwise copy, which
 * fully copies that value field.
 */
namespace ZenteDex.Network
{
    /// <summary>
    /// 초대 NPC 음식 인벤 
    /// </summary>
    [Version(1)]
    public class RsDBInviteNPCFood : RsDBVersion, System.ICloneable
    {
        public long ReleaseCoolTime = default(long);

        public RsDBInviteNPCFood()
        { }

        public object Clone()
        {
            RsDBInviteNPCFood clone
                = (RsDBInviteNPCFood)this.MemberwiseClone();

            return clone;
        }
    }

}

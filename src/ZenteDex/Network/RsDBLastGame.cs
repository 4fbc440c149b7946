using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// 인터넷 미연결 시 마지막 스타트 시 기록된 월드 아이디를 이용하여
    /// 인게임 이후 스토리 보상을 해주기 위해 쓰는 테이블
    /// </summary>
    [Version(1)]
    public class RsDBLastGame : RsDBVersion, System.ICloneable
    {
        /// <summary>
        /// Recorded at game start so story rewards can still be granted after play without a
        /// connection.
        /// </summary>
        public int World_ID = default(int);
        public long MinigameStartUniqueKey = default(long);
        public int Minigame_ID = default(int);
        public DateTime MinigameStartTime = default(DateTime);

        public RsDBLastGame()
        { }

        public object Clone()
        {
            RsDBLastGame clone
                = (RsDBLastGame)this.MemberwiseClone();

            return clone;
        }
    }
}

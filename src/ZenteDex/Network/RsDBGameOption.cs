/*
 * Holds the user's sound, push and title display switches, all on by default. Each setter stores
 * the flag and returns that same value. Clone is a plain member-wise copy, since every field
 * declared here is a bool.
 */
using Newtonsoft.Json;
using System;

namespace ZenteDex.Network
{
    public class RsDBGameOption : RsDBVersion, ICloneable
    {
        public bool Sound_BGM_ON = true;
        public bool Sound_FX_ON = true;
        public bool Push_Alarm_ON = true;
        public bool Push_Night_ON = true;
        public bool Title_Show = true;

        public RsDBGameOption()
        {
        }

        public object Clone()
        {
            RsDBGameOption clone = (RsDBGameOption)this.MemberwiseClone();
            return clone;
        }

        public bool SetSoundBGM(bool flag)
        {
            Sound_BGM_ON = flag;
            return flag;
        }

        public bool SetSoundFX(bool flag)
        {
            Sound_FX_ON = flag;
            return flag;
        }

        public bool SetPushAlarm(bool flag)
        {
            Push_Alarm_ON = flag;
            return flag;
        }

        public bool SetNightPushAlarm(bool flag)
        {
            Push_Night_ON = flag;
            return flag;
        }

        public bool SetShowTitle(bool flag)
        {
            Title_Show = flag;
            return flag;
        }

        /// <summary>
        /// Copies all five switches from dbUser.GameOption into this object, replacing the values
        /// it held.
        /// </summary>
        public void Init(RsDBUser dbUser)
        {
            Sound_BGM_ON = dbUser.GameOption.Sound_BGM_ON;
            Sound_FX_ON = dbUser.GameOption.Sound_FX_ON;
            Push_Alarm_ON = dbUser.GameOption.Push_Alarm_ON;
            Push_Night_ON = dbUser.GameOption.Push_Night_ON;
            Title_Show = dbUser.GameOption.Title_Show;
        }
    }
}

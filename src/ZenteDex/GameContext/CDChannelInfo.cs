/*
 * Holds one channel's id, current player count and maximum player count in a shared instance
 * created on first access. Each value is an EZData bindable property with a plain int accessor.
 * Nothing here compares PlayerCount with PlayerMaxCount.
 */
using EZData;
namespace ZenteDex.GameContext
{
    public class CDChannelInfo : EZData.Context
    {
        #region 싱글톤
        private static CDChannelInfo m_instance = null;

        /// <summary>
        /// Returns the same instance on every read after the first, so values set through it are
        /// seen by every reader.
        /// </summary>
        public static CDChannelInfo Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDChannelInfo();
                }

                return m_instance;
            }
        }
        #endregion//싱글톤

        #region Property - ChannelID
        private readonly PropertyInt _privateChannelIDProperty = new PropertyInt();
        public PropertyInt ChannelIDProperty
        {
            get { return _privateChannelIDProperty; }
        }
        public int ChannelID
        {
            get { return ChannelIDProperty.GetValue(); }
            set { ChannelIDProperty.SetValue(value); }
        }
        #endregion//Property - ChannelID
        #region Property - PlayerCount
        private readonly PropertyInt _privatePlayerCountProperty = new PropertyInt();
        public PropertyInt PlayerCountProperty
        {
            get { return _privatePlayerCountProperty; }
        }
        public int PlayerCount
        {
            get { return PlayerCountProperty.GetValue(); }
            set { PlayerCountProperty.SetValue(value); }
        }
        #endregion//Property - PlayerCount
        #region Property - PlayerMaxCount
        private readonly PropertyInt _privatePlayerMaxCountProperty = new PropertyInt();
        public PropertyInt PlayerMaxCountProperty
        {
            get { return _privatePlayerMaxCountProperty; }
        }
        public int PlayerMaxCount
        {
            get { return PlayerMaxCountProperty.GetValue(); }
            set { PlayerMaxCountProperty.SetValue(value); }
        }
        #endregion//Property - PlayerMaxCount
    }
}

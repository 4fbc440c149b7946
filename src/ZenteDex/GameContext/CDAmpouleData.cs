/*
 * Fills a shared display record for an ampoule item from its table data, creating the record on
 * first access. It holds the item name, a buff text built from the item's first buff description,
 * and the count held. The buff text comes from two table lookups, first the buff description and
 * then its value format. RsUtil.GetBuffValueFormat turns the raw number into display text. Each
 * value sits in a bindable EZData property with a plain accessor beside it.
 */
using EZData;
namespace ZenteDex.GameContext
{
    public class CDAmpouleData : CDUIOpenConditionRoot
    {
        #region 싱글톤
        private static CDAmpouleData m_instance = null;

        public static CDAmpouleData Get
        {
            get
            {
                if(null == m_instance)
                {
                    m_instance = new CDAmpouleData();
                }

                return m_instance;
            }
        }
        #endregion

        /// <summary>
        /// dbcAmpouleData must not be null, since its Name is read first. Only index 0 of the buff
        /// arrays is used, and both arrays must be non-empty. If either lookup fails or an array is
        /// empty, BuffName and BuffNameValue keep what the previous call left, while the name and
        /// count are always overwritten.
        /// </summary>
        public void InitAmpouleData(GameData.DBC_ItemData dbcAmpouleData, int itemCurrentCount)
        {
            AmpouleName = dbcAmpouleData.Name;
            if(dbcAmpouleData.BuffDescArray.Length > 0 &&
                dbcAmpouleData.BuffDescValueArray.Length > 0)
            {
            GameData.Ref_BuffDesc buffDescID = dbcAmpouleData.BuffDescArray[0];
                int buffDescValue = dbcAmpouleData.BuffDescValueArray[0];
            GameData.DBC_BuffDesc dBC_BuffDesc = GameData.DBC_BuffDesc.GetData((int)buffDescID, true);

                if(null != dBC_BuffDesc)
                {
            GameData.DBC_ValueFormatType dBC_ValueFormatType = GameData.DBC_ValueFormatType.GetData((int)dBC_BuffDesc.ValueFormat, true);

                if(null != dBC_ValueFormatType)
                {
                        // When ValueInDesc is set, ToolTipDesc serves as a format string and the
                        // formatted value fills its placeholder, so the separate value text is
                        // cleared. Otherwise the description and the value are kept as two
                        // strings.
                        if(dBC_BuffDesc.ValueInDesc)
                        {
                            BuffName = string.Format(dBC_BuffDesc.ToolTipDesc, RsUtil.GetBuffValueFormat(dBC_ValueFormatType, buffDescValue));
                            BuffNameValue = string.Empty;
                        }
                        else
                        {
                            BuffName = dBC_BuffDesc.ToolTipDesc;
                            BuffNameValue = RsUtil.GetBuffValueFormat(dBC_ValueFormatType, buffDescValue);
                        }
                    }
                }
            }
            // Set outside the buff branch, so the count updates even when no buff text could be
            // built.
            ItemCurrentCount = itemCurrentCount;
        }

        #region Property - AmpouleName
        private readonly PropertyString _privateAmpouleNameProperty = new PropertyString();
        public PropertyString AmpouleNameProperty
        {
            get { return _privateAmpouleNameProperty; }
        }
        public string AmpouleName
        {
            get { return AmpouleNameProperty.GetValue(); }
            set { AmpouleNameProperty.SetValue(value); }
        }

        #endregion//Property - AmpouleName

        #region Property - BuffName
        private readonly PropertyString _privateBuffNameProperty = new PropertyString();
        public PropertyString BuffNameProperty
        {
            get { return _privateBuffNameProperty; }
        }
        public string BuffName
        {
            get { return BuffNameProperty.GetValue(); }
            set { BuffNameProperty.SetValue(value); }
        }

        #endregion//Property - BuffName

        #region Property - BuffNameValue
        private readonly PropertyString _privateBuffNameValueProperty = new PropertyString();
        public PropertyString BuffNameValueProperty
        {
            get { return _privateBuffNameValueProperty; }
        }
        public string BuffNameValue
        {
            get { return BuffNameValueProperty.GetValue(); }
            set { BuffNameValueProperty.SetValue(value); }
        }

        #endregion//Property - BuffNameValue

        #region Property - ItemCurrentCount
        private readonly PropertyInt _privateItemCurrentCountProperty = new PropertyInt();
        public PropertyInt ItemCurrentCountProperty
        {
            get { return _privateItemCurrentCountProperty; }
        }
        public int ItemCurrentCount
        {
            get { return ItemCurrentCountProperty.GetValue(); }
            set { ItemCurrentCountProperty.SetValue(value); }
        }

        #endregion//Property - ItemCurrentCount
    }
}

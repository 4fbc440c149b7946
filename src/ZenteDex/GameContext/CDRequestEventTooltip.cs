/*
 * Holds five text slots as bindable string properties on one shared context. Each slot pairs a
 * readonly PropertyString field with a plain string accessor that reads and writes through it, so
 * code bound to the property object and code using the string accessor see the same value.
 * InitTooltipData blanks all five slots, and Get lazily creates and returns the shared instance.
 */
namespace ZenteDex.GameContext
{
    using EZData;

    public class CDRequestEventTooltip : Context
    {
        /// <summary>
        /// Backing store for Get; stays null until Get is first read.
        /// </summary>
        private static CDRequestEventTooltip m_instance = null;
        /// <summary>
        /// Each property object is created once per instance and never replaced, so the objects
        /// returned by the EventStringNProperty getters stay the same and only their values change.
        /// </summary>
        private readonly PropertyString _privateEventString1Property = new PropertyString();
        private readonly PropertyString _privateEventString2Property = new PropertyString();
        private readonly PropertyString _privateEventString3Property = new PropertyString();
        private readonly PropertyString _privateEventString4Property = new PropertyString();
        private readonly PropertyString _privateEventString5Property = new PropertyString();

        public CDRequestEventTooltip()
        {
        }

        /// <summary>
        /// Writes string.Empty rather than null, so after this call all five accessors read back as
        /// empty strings.
        /// </summary>
        public void InitTooltipData()
        {
            this.EventString1 = string.Empty;
            this.EventString2 = string.Empty;
            this.EventString3 = string.Empty;
            this.EventString4 = string.Empty;
            this.EventString5 = string.Empty;
        }

        /// <summary>
        /// Returns the same object on every call; EventString1 reads and writes through it, so a
        /// value set through either one is seen by both. The other four slots follow the same
        /// pattern.
        /// </summary>
        public PropertyString EventString1Property
        {
            get
            {
                return this._privateEventString1Property;
            }
        }

        public string EventString1
        {
            get
            {
                return this.EventString1Property.GetValue();
            }
            set
            {
                this.EventString1Property.SetValue(value);
            }
        }

        public PropertyString EventString2Property
        {
            get
            {
                return this._privateEventString2Property;
            }
        }

        public string EventString2
        {
            get
            {
                return this.EventString2Property.GetValue();
            }
            set
            {
                this.EventString2Property.SetValue(value);
            }
        }

        public PropertyString EventString3Property
        {
            get
            {
                return this._privateEventString3Property;
            }
        }

        public string EventString3
        {
            get
            {
                return this.EventString3Property.GetValue();
            }
            set
            {
                this.EventString3Property.SetValue(value);
            }
        }

        public PropertyString EventString4Property
        {
            get
            {
                return this._privateEventString4Property;
            }
        }

        public string EventString4
        {
            get
            {
                return this.EventString4Property.GetValue();
            }
            set
            {
                this.EventString4Property.SetValue(value);
            }
        }

        public PropertyString EventString5Property
        {
            get
            {
                return this._privateEventString5Property;
            }
        }

        public string EventString5
        {
            get
            {
                return this.EventString5Property.GetValue();
            }
            set
            {
                this.EventString5Property.SetValue(value);
            }
        }

        /// <summary>
        /// Builds the instance on first access and returns that same instance afterwards. Neither
        /// Get nor the constructor calls InitTooltipData, so callers reset the slots themselves.
        /// </summary>
        public static CDRequestEventTooltip Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDRequestEventTooltip();
                }
                return m_instance;
            }
        }
    }
}

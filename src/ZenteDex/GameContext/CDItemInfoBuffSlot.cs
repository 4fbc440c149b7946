/*
 * Holds the bindable state of one buff row in an item info view: a buff name, a buff value and a
 * visibility flag, each backed by an EZData property that views bind to.
 */
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDItemInfoBuffSlot : EZData.Context
    {

        readonly EZData.PropertyString _privateBuffNameProperty = new EZData.PropertyString();
        public EZData.PropertyString BuffNameProperty
        {
            get { return _privateBuffNameProperty; }
        }
        public string BuffName
        {
            get { return BuffNameProperty.GetValue(); }
            set { BuffNameProperty.SetValue(value); }
        }


        readonly EZData.PropertyString _privateBuffValueProperty = new EZData.PropertyString();
        public EZData.PropertyString BuffValueProperty
        {
            get { return _privateBuffValueProperty; }
        }
        public string BuffValue
        {
            get { return BuffValueProperty.GetValue(); }
            set { BuffValueProperty.SetValue(value); }
        }


        readonly EZData.PropertyBool _privateIsShowProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsShowProperty
        {
            get { return _privateIsShowProperty; }
        }
        public bool IsShow
        {
            get { return IsShowProperty.GetValue(); }
            set { IsShowProperty.SetValue(value); }
        }

        /// <summary>
        /// Sets the flag first and then both texts. Name and Value default to null, so a call such
        /// as SetItemBuffInfo(false) also writes null into both text properties instead of keeping
        /// the old text.
        /// </summary>
        public void SetItemBuffInfo(bool IsShow, string Name = null, string Value = null)
        {
            this.IsShow = IsShow;
            this.BuffName = Name;
            this.BuffValue = Value;
        }
    }
}

// Stand-in for the EZData binding plugin: the observable property a binding listens to.
using System;
using System.Collections.Generic;

namespace EZData
{
    /// <summary>
    /// The untyped side of a property: bindings subscribe to OnChange without knowing the value type.
    /// </summary>
    public abstract class Property
    {
        public event NotifyPropertyChanged OnChange;

        /// <summary>Raised after the value has changed.</summary>
        protected void OnValueChanged()
        {
            NotifyPropertyChanged handler = OnChange;
            if (handler != null)
                handler();
        }

        internal abstract Type ValueType { get; }

        internal abstract object GetBoxedValue();

        internal abstract void SetBoxedValue(object value);

        public string GetValueToString()
        {
            object value = GetBoxedValue();
            return (value == null) ? string.Empty : value.ToString();
        }
    }

    public class Property<T> : Property
    {
        protected T _value;

        /// <summary>True while a change is being applied and announced; a nested set is dropped.</summary>
        protected bool _changing;

        public Property()
        {
        }

        public Property(T value)
        {
            _value = value;
        }

        internal override Type ValueType
        {
            get { return typeof(T); }
        }

        public virtual T GetValue()
        {
            return _value;
        }

        public virtual void SetValue(T value)
        {
            if (_changing)
                return;

            _changing = true;
            try
            {
                if (IsValueDifferent(value))
                {
                    _value = value;
                    OnValueChanged();
                }
            }
            finally
            {
                _changing = false;
            }
        }

        protected virtual bool IsValueDifferent(T value)
        {
            return !EqualityComparer<T>.Default.Equals(GetValue(), value);
        }

        internal override object GetBoxedValue()
        {
            return GetValue();
        }

        internal override void SetBoxedValue(object value)
        {
            SetValue((value == null) ? default(T) : (T)value);
        }
    }
}

/*
 * Bool property that keeps its value in a SafeBoolean rather than the base field, reading any
 * stored value above zero as true. SetValue ignores calls made while a set is in progress, and it
 * stores and notifies only when the new value differs.
 */
using EZData;

namespace EZData {
// bool Property
public class PropertySafeBool : Property<bool>
{
    SafeBoolean _SafeValue;

    //-- 생성 --
    public PropertySafeBool()
    {
        _SafeValue = new SafeBoolean();
    }
    
    public PropertySafeBool(bool value) : this()
    {
        _SafeValue.Set(value);
    }

	public override bool GetValue()
	{
		return (_SafeValue.Get() > 0) ? true : false;
	}

    protected override bool IsValueDifferent(bool value)
    {
        return GetValue() != value;
    }

	public override void SetValue(bool value)
	{
		if (_changing)
			return;
		
		_changing = true;
		
		bool bDiff = IsValueDifferent(value);
		
		if (bDiff)
		{
			_SafeValue.Set(value);
			OnValueChanged();
		}
		
		_changing = false;
	}
}
}

/*
 * Int property backed by a SafeInt rather than the base field; reads and the difference test go
 * through it. SetValue returns at once if reentered during a set, and it writes and raises
 * OnValueChanged only for a different value.
 */
using EZData;

namespace EZData {
// int Property
public class PropertySafeInt : Property<int>
{
    SafeInt _SafeValue;

    //-- 생성 --
    public PropertySafeInt()
    {
        _SafeValue = new SafeInt();
    }
    
    public PropertySafeInt(int value) : this()
    {
        _SafeValue.Set(value);
    }

	public override int GetValue()
	{
		return _SafeValue.Get();
	}

    protected override bool IsValueDifferent(int value)
    {
        return _SafeValue.Get() != value;
    }

	public override void SetValue(int value)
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

/*
 * Float property backed by a SafeFloat instead of the base field; GetValue and the difference test
 * both read it. SetValue returns at once if reentered during a set, and it writes and raises
 * OnValueChanged only for a different value.
 */
using EZData;

namespace EZData {
// Float Property
public class PropertySafeFloat : Property<float>
{
    SafeFloat _SafeValue;

    //-- 생성 --
    public PropertySafeFloat()
    {
        _SafeValue = new SafeFloat();
    }
    
    public PropertySafeFloat(float value) : this()
    {
        _SafeValue.Set(value);
    }

    public override float GetValue()
    {
        return _SafeValue.Get();
    }

    protected override bool IsValueDifferent(float value)
    {
        return _SafeValue.Get() != value;
    }

	public override void SetValue(float value)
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

/*
 * Int64 property backed by a SafeInt64 instead of the base field; GetValue and the difference test
 * both read it. SetValue returns at once when reentered during a set, and it stores and raises
 * OnValueChanged only when the value differs.
 */
using System;

using UnityEngine;
using EZData;

namespace EZData {
// Int64 Property
public class PropertySafeInt64 : Property<Int64>
{
    SafeInt64 _SafeValue;

    //-- 생성 --
    public PropertySafeInt64()
    {
        _SafeValue = new SafeInt64();
    }
    
    public PropertySafeInt64(Int64 value) : this()
    {
        _SafeValue.Set(value);
    }

	public override Int64 GetValue()
	{
		return _SafeValue.Get ();
	}

	protected override bool IsValueDifferent(Int64 value)
    {
        return _SafeValue.Get() != value;
    }

	public override void SetValue(Int64 value)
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

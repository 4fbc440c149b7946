/*
 * 64-bit integer property: the value constructor assigns the backing field directly, and any
 * unequal value counts as a change.
 */
using System;
using EZData;

namespace EZData {
// int64 Property
public class PropertyInt64 : Property<Int64>
{
    //-- 생성 --
    public PropertyInt64()
    {
    }
    
    public PropertyInt64(Int64 value) : this()
    {
        _value = value;
    }

    protected override bool IsValueDifferent(Int64 value)
    {
        return GetValue() != value;
    }
}
}

/*
 * String property; the value constructor assigns the field directly, and change detection uses
 * string value equality, so null and empty count as different.
 */
using EZData;

namespace EZData {
// string Property
public class PropertyString : Property<string>
{
    //-- 생성 --
    public PropertyString()
    {
    }
    
    
    public PropertyString(string value)
        : this()
    {
        _value = value;
    }

    protected override bool IsValueDifferent(string value)
    {
        return GetValue() != value;
    }
}
}

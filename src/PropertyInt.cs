/*
 * Int property whose value constructor writes the field directly and whose change test is plain
 * inequality.
 */
using EZData;

namespace EZData {
// int Property
public class PropertyInt : Property<int>
{
    //-- 생성 --
    public PropertyInt()
    {
    }
    
    public PropertyInt(int value) : this()
    {
        _value = value;
    }

    protected override bool IsValueDifferent(int value)
    {
        return GetValue() != value;
    }
}
}

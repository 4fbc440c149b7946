/*
 * Bool property whose value constructor writes the backing field directly, and which treats a
 * value as changed only when it is unequal.
 */
using EZData;

namespace EZData {
// bool Property
public class PropertyBool : Property<bool>
{
    //-- 생성 --
    public PropertyBool()
    {
    }
    
    public PropertyBool(bool value) : this()
    {
        _value = value;
    }

    protected override bool IsValueDifferent(bool value)
    {
        return GetValue() != value;
    }
}
}

/*
 * Float property; the value constructor sets the field without notification, and the difference
 * test uses exact float inequality.
 */
using EZData;

namespace EZData {
// Float Property
public class PropertyFloat : Property<float>
{
    //-- 생성 --
    public PropertyFloat()
    {
    }
    
    public PropertyFloat(float value) : this()
    {
        _value = value;
    }

    protected override bool IsValueDifferent(float value)
    {
        return GetValue() != value;
    }
}
}

/*
 * Shows or hides a target GameObject from a boolean data property. Bind looks up the property at
 * Path twice: once untyped, to subscribe to its change event, and once as bool, to read its value.
 * OnChange then sets Object active to that value, flipped when Invert is set, and Unbind removes
 * the subscription.
 */
using EZData;
using UnityEngine;

public class RsNguiActiveBinding : NguiBinding
{
    Property _propertie;
    Property<bool> _CheckProperty;
    public GameObject Object;
    public bool Invert = false;

    public override void Awake()
    {
        base.Awake();
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_propertie != null)
        {
            _propertie.OnChange -= OnChange;
            _propertie = null;
        }
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        if (context != null)
        {
            _propertie = context.FindBaseProperty(Path, this);
            _CheckProperty = context.FindProperty<bool>(Path, this);
        }
        RsUtil.BeginSample("OnChange+-");
        if (_propertie != null)
        {
            _propertie.OnChange += OnChange;
        }
        RsUtil.EndSample();
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_CheckProperty != null)
        {
            // If Path does not resolve to a bool, _CheckProperty is null and Object is left as it
            // is. For example, a value of true with Invert set gives active false.
            bool active = (Invert) ? !_CheckProperty.GetValue() : _CheckProperty.GetValue();
            RsUtil.SetActive(Object, active);
        }
    }
}

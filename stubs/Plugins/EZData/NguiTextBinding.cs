// Stand-in for the EZData binding plugin (NGUI side): shows the bound value as a label's text.
using EZData;
using UnityEngine;

public class NguiTextBinding : NguiBinding
{
    Property _property;
    protected UILabel _UiLabelReceiver;

    public override void Awake()
    {
        base.Awake();
        _UiLabelReceiver = GetComponent<UILabel>();
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        if (context != null)
            _property = context.FindBaseProperty(Path, this);
        if (_property != null)
            _property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null)
            ApplyNewValue(_property.GetValueToString());
    }

    protected virtual void ApplyNewValue(string newValue)
    {
        if (_UiLabelReceiver != null)
            _UiLabelReceiver.text = newValue;
    }
}

// Stand-in for the EZData binding plugin (NGUI side): shows the bound name as a sprite's sprite.
using EZData;
using UnityEngine;

public class NguiSpriteBinding : NguiBinding
{
    Property _property;
    protected UISprite _UiSpriteReceiver;
    public bool makePixelPerfect;

    public override void Awake()
    {
        base.Awake();
        _UiSpriteReceiver = GetComponent<UISprite>();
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
            SetSpriteName(_property.GetValueToString());
    }

    protected virtual void SetSpriteName(string spriteName)
    {
        if (_UiSpriteReceiver != null)
        {
            _UiSpriteReceiver.spriteName = spriteName;
            if (makePixelPerfect)
                _UiSpriteReceiver.MakePixelPerfect();
        }
    }
}

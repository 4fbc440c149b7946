/*
 * Extends the sprite binding with a second property at atlasPath that selects which atlas the
 * sprite uses. Bind and Unbind manage that subscription alongside the base ones. OnChange swaps
 * the receiver's atlas whenever an atlas type is available.
 */
using EZData;
using ZenteDex.GameData;
using UnityEngine;

[System.Serializable]
public class RsNguiSpriteBinding : NguiSpriteBinding
{
    [HideInInspector]
    public string atlasEditorSelectContextType;
    [HideInInspector]
    public NguiDataContext atlasEditorSelectDataContext;
    public string atlasPath;

    protected Property<Type_AtlasType> _AtlasProperty;

    public override void Awake()
    {
        base.Awake();
        // The atlas path resolves its editor-chosen context separately from the base Path.
        FixingContextData(atlasPath, atlasEditorSelectContextType, ref atlasEditorSelectDataContext);
    }

    protected override void Unbind()
    {
        base.Unbind();
        RsUtil.BeginSample("OnChange+-");
        if (_AtlasProperty != null)
        {
            _AtlasProperty.OnChange -= OnChange;
            _AtlasProperty = null;
        }
        RsUtil.EndSample();
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContextByType(atlasPath, atlasEditorSelectContextType, atlasEditorSelectDataContext);
        if (context == null)
        {
            return;
        }
        _AtlasProperty = context.FindProperty<Type_AtlasType>(atlasPath, this);
        if (_AtlasProperty != null)
        {
            _AtlasProperty.OnChange += OnChange;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        // Max serves as the no-atlas marker, so without an atlas property the atlas is never
        // changed.
        Type_AtlasType atlasType = Type_AtlasType.Max;
        if (_AtlasProperty != null)
        {
            atlasType = _AtlasProperty.GetValue();
        }
        
        if (_UiSpriteReceiver != null && atlasType != Type_AtlasType.Max)
        {
            UIAtlas atlas = RsUIAtlasManager.Get.GetAtlas(atlasType);
            if (atlas != null)
            {
                // A root atlas is replaced by the child atlas that holds the current sprite name,
                // so that name has to be set already.
                if (atlas.atlasType == AtlasType.RootAtlas)
                    atlas = atlas.FindChildAtlasBySpriteName(_UiSpriteReceiver.spriteName);

                _UiSpriteReceiver.atlas = atlas;
            }
        }
    }
}

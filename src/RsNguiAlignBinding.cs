/*
 * Re-runs a child-widget alignment when this object is enabled and a bound boolean property is
 * true. Bind subscribes to the property at Path and keeps a bool view of it. OnChange adds nothing
 * beyond the base, so the property only matters at OnEnable time.
 */
using EZData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsNguiAlignBinding : NguiBinding
{
    Property _propertie;
    public RsUIChildWidgetAlign Align;
    Property<bool> _CheckProperty;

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
    }


    public override void OnEnable()
    {
        base.OnEnable();
        if (Align != null && Align.gameObject.activeSelf)
        {
            if (_CheckProperty != null && _CheckProperty.GetValue())
            {

                // Alignment is put off by one frame through a coroutine. ReAlign checks Align for
                // null and active state again after that frame, because it may have been destroyed
                // or deactivated in the meantime.
                StartCoroutine(ReAlign());
            }
        }
    }

    IEnumerator ReAlign()
    {
        yield return null;

        if (Align != null && Align.gameObject.activeSelf)
            Align.ReAlign();
    }
}

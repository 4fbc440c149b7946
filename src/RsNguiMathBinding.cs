/*
 * Combines two numeric data properties with one arithmetic operation and passes the result to
 * ApplyNewValue, which subclasses override to show it or act on it. FirstPath and SecondPath each
 * have their own context and a property dictionary keyed by type. Bind fills both dictionaries and
 * subscribes OnChange to every property found, while Unbind unsubscribes and empties them. A
 * change on either side recomputes the whole result.
 */
using EZData;
using System;

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RsNguiMathBinding : NguiBaseBinding
{
    private double FirstValue = 0d;
    private double SecondValue = 0d;
    [HideInInspector]
    public NguiDataContext EditorSelectDataContext_First;
    public enum eOperation
    {
        Plus,
        Minus,
        Multiply,
        Divide,
        Max,
        Min,
    }
    public eOperation Operation;

    [HideInInspector]
    public NguiDataContext EditorSelectDataContext_Second;

    private bool _ignoreChanges = false;

    public string FirstPath = string.Empty;
    [HideInInspector]
    public string EditorSelectContextType_FirstPath = string.Empty;

    /// <summary>
    /// Keyed by value type as FillNumericProperties fills it; GetNumericValue reads a single double
    /// from these entries.
    /// </summary>
    private Dictionary<Type, Property> _firstProperties = new Dictionary<Type, Property>();

    public string SecondPath = string.Empty;
    [HideInInspector]
    public string EditorSelctContextType_SecondPath = string.Empty;

    private Dictionary<Type, Property> _secondProperties = new Dictionary<Type, Property>();


    public override IList<String> ReferencedPaths
    {
        get
        {
            return new List<String> { FirstPath, SecondPath };
        }
    }
    public override IList<NguiDataContext> ReferencedContexts
    {
        get
        {
            return new List<NguiDataContext> { EditorSelectDataContext_First, EditorSelectDataContext_Second };
        }
    }

    public override void Awake()
    {
        base.Awake();

        // Each path resolves its own editor-chosen context, passed by reference.
        FixingContextData(FirstPath, EditorSelectContextType_FirstPath, ref EditorSelectDataContext_First);
        FixingContextData(SecondPath, EditorSelctContextType_SecondPath, ref EditorSelectDataContext_Second);
    }
    protected override void Unbind()
    {
        base.Unbind();

        RsUtil.BeginSample("OnChange+-");
        foreach (var property in _firstProperties)
        {
            property.Value.OnChange -= OnChange;
        }
        _firstProperties.Clear();

        foreach (var property in _secondProperties)
        {
            property.Value.OnChange -= OnChange;
        }
        _secondProperties.Clear();
        RsUtil.EndSample();
    }

    protected override void Bind()
    {
        base.Bind();

        FillNumericProperties(_firstProperties, FirstPath, EditorSelectContextType_FirstPath, EditorSelectDataContext_First);
        FillNumericProperties(_secondProperties, SecondPath, EditorSelctContextType_SecondPath, EditorSelectDataContext_Second);

        RsUtil.BeginSample("OnChange+-");
        foreach (var property in _firstProperties)
        {
            property.Value.OnChange += OnChange;
        }

        foreach (var property in _secondProperties)
        {
            property.Value.OnChange += OnChange;
        }
        RsUtil.EndSample();
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_ignoreChanges)
        {
            return;
        }
        // Nothing is computed until both sides have at least one property, so one unresolved path
        // blocks all output.
        if (_firstProperties.Count == 0)
        {
            return;
        }
        if (_secondProperties.Count == 0)
        {
            return;
        }

        // FirstValue and SecondValue keep their last values between calls, so an empty path reuses
        // the previous number, which is zero at first.
        if (string.IsNullOrEmpty(FirstPath) == false)
            FirstValue = GetNumericValue(_firstProperties);
        if (string.IsNullOrEmpty(SecondPath) == false)
            SecondValue = GetNumericValue(_secondProperties);

        // The guard stays set during ApplyNewValue, so any change that call raises does not start
        // a recursive recompute.
        _ignoreChanges = true;
        switch (Operation)
        {
            case eOperation.Plus:
                ApplyNewValue(FirstValue + SecondValue); break;
            case eOperation.Minus:
                ApplyNewValue(FirstValue - SecondValue); break;
            case eOperation.Multiply:
                ApplyNewValue(FirstValue * SecondValue); break;
            case eOperation.Divide:
                // Division by zero yields FirstValue unchanged: 8 / 0 gives 8, while 8 / 2 gives
                // 4.
                if (SecondValue != 0d)
                    ApplyNewValue(FirstValue / SecondValue);
                else
                    ApplyNewValue(FirstValue);
                break;
            case eOperation.Max:
                ApplyNewValue(Math.Max(FirstValue, SecondValue)); break;
            case eOperation.Min:
                ApplyNewValue(Math.Min(FirstValue, SecondValue)); break;
        }
        _ignoreChanges = false;
    }

    /// <summary>
    /// This is an empty hook, and subclasses only receive the result by overriding it.
    /// </summary>
    protected virtual void ApplyNewValue(double val)
    {
    }
}

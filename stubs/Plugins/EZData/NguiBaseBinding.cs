// Stand-in for the EZData binding plugin (NGUI side): the base of the bindings. A binding binds
// when it is first enabled, stays bound while its object is hidden (so a binding may show and hide
// its own object), binds again when a context above it changes, and unbinds when destroyed.
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public abstract class NguiBaseBinding : MonoBehaviour, IBinding
{
    bool _awake;
    bool _bound;

    public virtual IList<string> ReferencedPaths
    {
        get { return new List<string>(); }
    }

    public virtual IList<NguiDataContext> ReferencedContexts
    {
        get { return new List<NguiDataContext>(); }
    }

    public virtual void Awake()
    {
        _awake = true;
    }

    public virtual void OnEnable()
    {
        if (_bound)
            return;
        Bind();
        _bound = true;
        OnChange();
    }

    protected virtual void OnDestroy()
    {
        if (!_bound)
            return;
        Unbind();
        _bound = false;
    }

    /// <summary>
    /// A context this binding reads from changed: look the paths up again and show the new values.
    /// Before Awake the receivers are not there yet; the first OnEnable binds then.
    /// </summary>
    public void OnContextChange()
    {
        if (!_awake)
            return;
        if (_bound)
            Unbind();
        Bind();
        _bound = true;
        OnChange();
    }

    protected virtual void Bind()
    {
    }

    protected virtual void Unbind()
    {
        NguiDataContext.Release(this);
    }

    protected virtual void OnChange()
    {
    }

    /// <summary>
    /// The context to read path from: the one chosen for it if any, else one of type contextType
    /// up the hierarchy, else the nearest one up the hierarchy that knows the path.
    /// </summary>
    protected NguiDataContext GetContextByType(string path, string contextType, NguiDataContext selected)
    {
        if (selected != null)
            return selected;
        return NguiDataContext.FindFor(transform, path, contextType);
    }

    /// <summary>
    /// Settles, once, which context a path of the given context type reads from: the nearest one of
    /// that type up the hierarchy, unless one was chosen already.
    /// </summary>
    protected void FixingContextData(string path, string contextType, ref NguiDataContext selected)
    {
        if (selected != null || string.IsNullOrEmpty(contextType))
            return;
        selected = NguiDataContext.FindByType(transform, contextType);
    }

    /// <summary>
    /// Fills properties with what path names, keyed by value type, for each numeric type it is.
    /// </summary>
    protected void FillNumericProperties(Dictionary<Type, Property> properties, string path, string contextType, NguiDataContext selected)
    {
        properties.Clear();
        if (string.IsNullOrEmpty(path))
            return;
        NguiDataContext context = GetContextByType(path, contextType, selected);
        if (context == null)
            return;

        Property property = context.FindBaseProperty(path, this);
        if (property != null && IsNumeric(property.ValueType))
            properties[property.ValueType] = property;
    }

    /// <summary>The value of the first numeric property, as a double; 0 when there is none.</summary>
    protected double GetNumericValue(Dictionary<Type, Property> properties)
    {
        foreach (KeyValuePair<Type, Property> entry in properties)
        {
            object value = entry.Value.GetBoxedValue();
            if (value != null)
                return Convert.ToDouble(value);
        }
        return 0d;
    }

    static bool IsNumeric(Type type)
    {
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return !type.IsEnum;
            default:
                return false;
        }
    }
}

/// <summary>
/// A binding that reads one path.
/// </summary>
public abstract class NguiBinding : NguiBaseBinding
{
    public string Path;
    public string EditorSelectContextType;
    public NguiDataContext EditorSelectDataContext;

    public override IList<string> ReferencedPaths
    {
        get { return new List<string> { Path }; }
    }

    public override IList<NguiDataContext> ReferencedContexts
    {
        get { return new List<NguiDataContext> { EditorSelectDataContext }; }
    }

    public override void Awake()
    {
        base.Awake();
        FixingContextData(Path, EditorSelectContextType, ref EditorSelectDataContext);
    }
}

/// <summary>
/// A binding to a bool path; subclasses show the value.
/// </summary>
public abstract class NguiBooleanBinding : NguiBinding
{
    Property<bool> _property;

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        if (context != null)
            _property = context.FindProperty<bool>(Path, this);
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
            ApplyNewValue(_property.GetValue());
    }

    protected virtual void ApplyNewValue(bool newValue)
    {
    }
}

/// <summary>
/// Shows this object while the bound bool is true and hides it while false.
/// </summary>
public class NguiVisibilityBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        if (gameObject.activeSelf != newValue)
            gameObject.SetActive(newValue);
    }
}

public static class NguiUtils
{
    /// <summary>
    /// The text of a format set on a binding. The game keeps its strings in its own tables, not in
    /// a localization table of the plugin, so the format is used as written.
    /// </summary>
    public static string LocalizeFormat(string format)
    {
        return format ?? string.Empty;
    }
}

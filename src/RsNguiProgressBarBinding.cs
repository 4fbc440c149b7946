/*
 * Drives a UIProgressBar from a current value at Path divided by a maximum at MaxPath, each
 * resolved in its own data context. Bind tries float, int, double and Int64 in turn, records each
 * type for which both paths resolve, and subscribes OnChange to both properties. OnChange computes
 * the ratio, clamps it to 0..1 and optionally inverts it, and Unbind unsubscribes and clears the
 * record.
 */
using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RsNguiProgressPropertyBindingData
{
    public Property CurProp;
    public Property MaxProp;

    public RsNguiProgressPropertyBindingData()
    {
    }

    public RsNguiProgressPropertyBindingData(Property cur, Property max)
    {
        CurProp = cur;
        MaxProp = max;
    }
}

[System.Serializable]
public class RsNguiProgressBarBinding : NguiBinding
{
    private UIProgressBar _UiProgressBarReceiver;

    [HideInInspector]
    public string MaxEditorSelectContextType;
    [HideInInspector]
    public NguiDataContext MaxEditorSelectDataContext;
    public string MaxPath;
    public bool InvertProgressValue = false;
    /// <summary>
    /// Decides the ratio when the maximum is zero: full if set, empty otherwise.
    /// </summary>
    public bool MaxZeroIsProgressFull = true;
    /// <summary>
    /// Holds one entry per value type whose current and maximum properties both resolved.
    /// </summary>
    private readonly Dictionary<Type, RsNguiProgressPropertyBindingData> _properties = new Dictionary<Type, RsNguiProgressPropertyBindingData>();

    public override IList<String> ReferencedPaths
    {
        get
        {
            return new List<String> { Path, MaxPath };
        }
    }

    public override void Awake()
    {
        base.Awake();
        FixingContextData(MaxPath, MaxEditorSelectContextType, ref MaxEditorSelectDataContext);
        _UiProgressBarReceiver = gameObject.GetComponent<UIProgressBar>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        RsUtil.BeginSample("OnChange+-");
        // Loops over a copy, because writing entries while enumerating the dictionary itself would
        // throw.
        foreach(var item in new List<KeyValuePair<Type, RsNguiProgressPropertyBindingData>>(_properties))
        {
            if (item.Value != null)
            {
                item.Value.CurProp.OnChange -= OnChange;
                item.Value.MaxProp.OnChange -= OnChange;
                _properties[item.Key] = null;
            }
        }
        RsUtil.EndSample();
        _properties.Clear();
    }

    protected override void Bind()
    {
        base.Bind();

        NguiDataContext curContext = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        // If either context is missing, no property is subscribed.
        if (curContext == null)
            return;

        NguiDataContext maxContext = GetContextByType(MaxPath, MaxEditorSelectContextType, MaxEditorSelectDataContext);
        if (maxContext == null)
            return;

        BindProperty<float>(curContext, maxContext);
        BindProperty<int>(curContext, maxContext);
        BindProperty<double>(curContext, maxContext);
        BindProperty<Int64>(curContext, maxContext);

        RsUtil.BeginSample("OnChange+-");
        foreach (var item in _properties)
        {
            if (item.Value != null)
            {
                item.Value.CurProp.OnChange += OnChange;
                item.Value.MaxProp.OnChange += OnChange;
            }
        }
        RsUtil.EndSample();
    }

    protected void BindProperty<T>(NguiDataContext cur_context, NguiDataContext max_context)
    {
        Property curProp = cur_context.FindProperty<T>(Path, this);
        Property maxProp = max_context.FindProperty<T>(MaxPath, this);

        // Both properties must exist as T, so a current value of one type with a maximum of
        // another type is not bound.
        if (curProp != null && maxProp != null)
        {
            _properties[typeof(T)] = new RsNguiProgressPropertyBindingData(curProp, maxProp);
        }
    }

    protected override void OnChange()
    {
        base.OnChange();

        // Stays 0 when no type resolved, which shows an empty bar, or a full one when inverted.
        float perc = 0;

        RsNguiProgressPropertyBindingData outData;
        // Types are checked in a fixed order and each match overwrites perc, so when several types
        // resolved, Int64 wins over double, int and float.
        if (_properties.TryGetValue(typeof(float), out outData))
        {
            float curVal = (outData.CurProp as Property<float>).GetValue();
            float maxVal = (outData.MaxProp as Property<float>).GetValue();
            if (maxVal != 0)
            {
                perc = curVal / maxVal;
            }
            else if (MaxZeroIsProgressFull)
            {
                perc = 1;
            }
            else
            {
                perc = 0;
            }
        }

        if (_properties.TryGetValue(typeof(int), out outData))
        {
            int curVal = (outData.CurProp as Property<int>).GetValue();
            int maxVal = (outData.MaxProp as Property<int>).GetValue();
            if (maxVal != 0)
            {
                // Casting to float avoids integer division: 30 / 120 would give 0, while 30 / 120f
                // gives 0.25.
                perc = curVal / (float)maxVal;
            }
            else if (MaxZeroIsProgressFull)
            {
                perc = 1;
            }
            else
            {
                perc = 0;
            }
        }

        if (_properties.TryGetValue(typeof(double), out outData))
        {
            double curVal = (outData.CurProp as Property<double>).GetValue();
            double maxVal = (outData.MaxProp as Property<double>).GetValue();
            if (maxVal != 0)
            {
                perc = (float)(curVal / maxVal);
            }
            else if (MaxZeroIsProgressFull)
            {
                perc = 1;
            }
            else
            {
                perc = 0;
            }
        }

        if (_properties.TryGetValue(typeof(Int64), out outData))
        {
            Int64 curVal = (outData.CurProp as Property<Int64>).GetValue();
            Int64 maxVal = (outData.MaxProp as Property<Int64>).GetValue();
            if (maxVal != 0)
            {
                perc = curVal / (float)maxVal;
            }
            else if (MaxZeroIsProgressFull)
            {
                perc = 1;
            }
            else
            {
                perc = 0;
            }
        }

        if (_UiProgressBarReceiver != null)
        {
            if (!InvertProgressValue)
            {
                // Clamping means a current value above the maximum fills the bar instead of going
                // past it, so 150 of 120 shows 1.
                _UiProgressBarReceiver.value = Mathf.Clamp01(perc);
            }
            else
            {
                // When inverted, a ratio of 0.25 shows 0.75.
                _UiProgressBarReceiver.value = Mathf.Clamp01(1 - perc);
            }
        }
    }
}

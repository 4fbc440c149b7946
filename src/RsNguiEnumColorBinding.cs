/*
 * Colors a sprite or label from the string form of a bound enum property. Awake copies the entries
 * edited in EnumColorDatas into a dictionary keyed by name. Bind subscribes OnChange to the
 * property at Path, and OnChange looks up the current value's string and applies that entry's
 * tint, gradient and effect colors to whichever receivers exist. Unbind removes the subscription.
 */
using EZData;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class RsEnumColor
{
    public string EnumName = string.Empty;
    public Color TintColor = RsColor.white;
    public Color TopColor = RsColor.white;
    public Color BottomColor = RsColor.white;
    public Color EffectColor = RsColor.white;
    public bool isValid = true;
}

public class RsNguiEnumColorBinding : NguiBinding
{
    private Property propEnum;
    private bool _ignoreChanges = false;
    UIBasicSprite _UiSpriteReceiver;
    UILabel _UiLabelReceiver;

    [HideInInspector]
    public List<RsEnumColor> EnumColorDatas = new List<RsEnumColor>();
    private Dictionary<string, RsEnumColor> EnumColorDataDic = new Dictionary<string, RsEnumColor>();

    public override void Awake()
    {
        base.Awake();
        _UiSpriteReceiver = GetComponent<UIBasicSprite>();
        _UiLabelReceiver = GetComponent<UILabel>();
        ListToDic(EnumColorDataDic);
    }

    /// <summary>
    /// Rebuilds dic from EnumColorDatas, skipping null entries and keeping only the first entry for
    /// each EnumName. It returns true if any later entry repeated a name; for example, names A, B,
    /// A keep the first A and return true.
    /// </summary>
    public bool ListToDic(Dictionary<string, RsEnumColor> dic)
    {
        dic.Clear();
        bool isDuplication = false;
        for (int i = 0; i < EnumColorDatas.Count; i++)
        {
            RsEnumColor curData = EnumColorDatas[i];
            if (curData != null)
            {
                if (dic.ContainsKey(curData.EnumName) == false)
                {
                    dic.Add(curData.EnumName, curData);
                }
                else
                {
                    isDuplication = true;
                }
            }
        }
        return isDuplication;
    }
    
    public void DicToList(Dictionary<string, RsEnumColor> dic)
    {
        // The list is replaced by the dictionary values, so any duplicates that ListToDic dropped
        // are gone from it.
        EnumColorDatas = dic.Values.ToList<RsEnumColor>();
    }


    protected override void Unbind()
    {
        base.Unbind();
        RsUtil.BeginSample("OnChange+-");
        if (propEnum != null)
        {
            propEnum.OnChange -= OnChange;
        }
        RsUtil.EndSample();
        propEnum = null;
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
        if (context == null)
        {
            return;
        }

        propEnum = context.FindBaseProperty(Path, this);
        RsUtil.BeginSample("OnChange+-");
        if (propEnum != null)
        {
            propEnum.OnChange += OnChange;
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

        if (propEnum == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(Path))
        {
            return;
        }

        // The flag stays set while colors are applied, so a change raised during that work is
        // ignored.
        _ignoreChanges = true;
        
        RsEnumColor outData;
        // A value with no matching entry leaves all colors unchanged.
        if (EnumColorDataDic.TryGetValue(propEnum.GetValueToString(),out outData))
        {

            if (_UiLabelReceiver != null)
            {
                _UiLabelReceiver.color = outData.TintColor;
                // Effect and gradient colors are only written when the label already uses an
                // effect or a gradient.
                if (_UiLabelReceiver.effectStyle != UILabel.Effect.None)
                    _UiLabelReceiver.effectColor = outData.EffectColor;
                if (_UiLabelReceiver.applyGradient)
                {
                    _UiLabelReceiver.gradientBottom = outData.BottomColor;
                    _UiLabelReceiver.gradientTop = outData.TopColor;
                }
            }

            if (_UiSpriteReceiver != null)
            {
                _UiSpriteReceiver.color = outData.TintColor;
                // The sprite takes the tint and the top and bottom colors together.
                _UiSpriteReceiver.SetCustomColor(outData.TopColor, outData.BottomColor);
            }
        }

        _ignoreChanges = false;
    }
}

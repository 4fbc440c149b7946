/*
 * Serializable preview entry: a rect kind stored by name, the NGUI rect to lay out against, and an
 * optional screen ratio for nearest-match selection.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;


[Serializable]
public class RsNGUIDrawRectPreviewData
{
    public string KindName = eNGUIRectKind.Max.ToString();
    public eNGUIRectKind Kind
    {
        get { return RsEnum.eNGUIRectKind_GetValue(KindName); }
    }

    public UIRect TargetRect = null;
    public bool UseRatio = false;
    public float xRatio = 0.0f;
    public float yRatio = 0.0f;
};

/*
 * Groups the palette entries of one color kind, naming the layer used to match colors.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZenteDex;
using ZenteDex.GameData;

[Serializable]
public class RsCharColorSet
{
	public Type_ColorKindType ColorKind = Type_ColorKindType.Max;
	public LansaNex.Attachment.eLayerKind CalculateLayerKind;
	public List<RsCharColor> ColorList = new List<RsCharColor>();
}

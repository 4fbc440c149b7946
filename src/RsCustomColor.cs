/*
 * A color kind paired with its layer colors, null until assigned.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using System;

[Serializable]
public class RsCustomColor
{
	public Type_ColorKindType kind = Type_ColorKindType.Max;
	public Color[] layerColors = null;
}

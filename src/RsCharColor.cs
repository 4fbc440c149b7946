/*
 * One named palette entry holding a color per character layer.
 */
using UnityEngine;
using System;
using ZenteDex;

[Serializable]
public class RsCharColor
{
	public string colorName = string.Empty;
	public Color[] layerColors;
}

/*
 * Inspector-serializable entry pairing a draw item prefab with size adjustments and a
 * PremakeCount.
 */
using ZenteDex.GameData;
using System;
using UnityEngine;

[Serializable]
public class RsUILayoutDrawItemPrefabInfo
{
	public RsUILayoutDrawItem Prefab;
	public int AdjustWidth;
	public int AdjustHeight;
	public int PremakeCount;
}

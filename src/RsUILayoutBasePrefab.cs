/*
 * Holds one prefab type's stored size, array count and size adjustments.
 * RsUILayoutItem.CalculateRelativeRect adds AdjustWidth and AdjustHeight to either a live draw
 * item's size or to Width and Height here.
 */
using ZenteDex.GameData;
using System;
using UnityEngine;

public class RsUILayoutBasePrefab
{
	public System.Type PrefabType;

	public GameObject mObject;

	public float Width;

	public float Height;

	public int ArrayNum;

	public int CreateIndex;

	public float AdjustWidth;

	public float AdjustHeight;

	public RsUILayoutBasePrefab(System.Type prefabType, GameObject obj, int arrayNum, float width, float height, float adjustWidth, float adjustHeight)
	{
		PrefabType = prefabType;
		mObject = obj;
		ArrayNum = arrayNum;
		Width = width;
		Height = height;
		AdjustWidth = adjustWidth;
		AdjustHeight = adjustHeight;
	}
}
